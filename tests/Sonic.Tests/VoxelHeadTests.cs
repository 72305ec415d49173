/*
 * Writes a small ASCII PLY file where Sonic's head loader looks for it, under
 * BepInEx/plugins/Voxel relative to the working directory. It spawns Sonic and checks the cubes
 * under his Head child: their placement, size, colour and layer, and that the prefab's head stays
 * empty. The header declares two vertices, each x, y, z and red, green, blue bytes, over ten
 * lines.
 */
using RoR2;
using System.IO;
using UnityEngine;
using Xunit;

namespace SonicTests;

public class VoxelHeadTests : Game
{
    private const string Header = "ply\nformat ascii 1.0\ncomment test\nelement vertex 2\nproperty float x\nproperty float y\nproperty float z\nproperty uchar red\nproperty uchar green\nproperty uchar blue\n";

    private static Transform HeadOf(GameObject body)
    {
        // The Head is found through the model's ChildLocator, not the body's.
        ChildLocator childLocator = body.GetComponent<ModelLocator>().modelTransform.GetComponent<ChildLocator>();
        return childLocator.FindChild(childLocator.FindChildIndex("Head"));
    }

    //Spawns Sonic with the file in a working directory of its own and plays six ticks; gives his Head
    private static Transform HeadAfterLoading(string ply)
    {
        // A fresh temporary folder, so each test reads only its own file.
        string working = Directory.GetCurrentDirectory(), folder = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(folder + "/BepInEx/plugins/Voxel");
        File.WriteAllText(folder + "/BepInEx/plugins/Voxel/horrorsonic_head.ply", ply);
        Directory.SetCurrentDirectory(folder);
        try
        {
            GameObject sonic = SpawnSonic(Vector3.zero);
            // The head is expected to be built within these six ticks.
            Tick(6);
            return HeadOf(sonic);
        }
        finally
        {
            // The finally restores the working directory and deletes the folder even when spawning
            // or ticking throws.
            Directory.SetCurrentDirectory(working);
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void EachVertexUpToAnEmptyLineBecomesAColouredCubeOnSonicsHeadOnce()
    {
        // The empty line ends reading, so the 9 9 9 line after it adds no cube.
        Transform head = HeadAfterLoading(Header + "end_header\n1 2 3 64 128 255\n-4 0 8 0 0 0\n\n9 9 9 9 9 9\n");
        Assert.Equal(2, head.childCount);
        // Vertex (x, y, z) lands at (10 − x, z − 22, 10 − y) × 0.04; (1,2,3) gives (9,−19,8) and
        // (−4,0,8) gives (14,−14,10).
        Assert.Equal(new Vector3(9, -19, 8) * 0.04f, head.GetChild(0).localPosition);
        Assert.Equal(new Vector3(14, -14, 10) * 0.04f, head.GetChild(1).localPosition);
        Assert.Equal(Vector3.one * 0.04f, head.GetChild(0).localScale);
        // Colour bytes are divided by 256: 64 gives 0.25, 128 gives 0.5, 255 gives 255/256.
        Assert.Equal(new Color(0.25f, 0.5f, 255f / 256), head.GetChild(0).GetComponent<Renderer>().material.color);
        Assert.Equal(LayerIndex.noCollision.intVal, head.GetChild(1).gameObject.layer);
        // The cubes go on the spawned body's head only, not on the prefab.
        Assert.Equal(0, HeadOf(SonicPrefab).childCount);
    }

    [Fact]
    public void AFileWithoutEndHeaderOnItsEleventhLineGivesNoCubes()
    {
        // The eleventh line is a vertex rather than end_header, so nothing is read.
        Assert.Equal(0, HeadAfterLoading(Header + "1 2 3 64 128 255\n").childCount);
    }
}
