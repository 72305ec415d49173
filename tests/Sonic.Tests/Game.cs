//The host's part for the tests: the plugin loaded once as BepInEx does, a scene laid anew for each test and the game's fixed tick
using EntityStates;
using R2API;
using RoR2;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

//The scene and the catalogs are shared
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SonicTests;

public abstract class Game
{
    static Game()
    {
        new GameObject("BepInEx_Manager").AddComponent<Sonic.Sonic>();
        BodyCatalog.Init();
    }

    protected Game()
    {
        foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(part => part.parent == null && !part.GetComponent<Sonic.Sonic>()))
            Object.DestroyImmediate(root.gameObject);
        Physics.ground.Clear();
    }

    protected static GameObject Spawn(GameObject prefab, TeamIndex team, Vector3 position)
    {
        GameObject body = Object.Instantiate(prefab);
        body.GetComponent<TeamComponent>().teamIndex = team;
        body.transform.position = position;
        return body;
    }

    protected static GameObject SonicPrefab => SurvivorAPI.survivorDefs.Single(def => def.name == "Sonic").bodyPrefab;

    protected static GameObject SpawnSonic(Vector3 position) => Spawn(SonicPrefab, TeamIndex.Player, position);

    protected static void Tick(int ticks = 1)
    {
        for (int i = 0; i < ticks; i++)
        {
            foreach (Sonic.SonicManager manager in Object.FindObjectsOfType<Sonic.SonicManager>())
                manager.FixedUpdate();
            foreach (EntityStateMachine machine in Object.FindObjectsOfType<EntityStateMachine>())
                machine.FixedUpdate();
            foreach (CharacterMotor motor in Object.FindObjectsOfType<CharacterMotor>())
                motor.FixedUpdate();
        }
    }

    //Aims and presses the skill as the game does, then plays on; gives the ticks taken
    protected static int Press(GameObject body, GenericSkill skill, Vector3 aim)
    {
        body.GetComponent<InputBankTest>().aimDirection = aim;
        Assert.True(skill.ExecuteIfReady());
        return PlayUntilMain(body);
    }

    //Plays until the Weapon machine is back in its main state; gives the ticks taken
    protected static int PlayUntilMain(GameObject body)
    {
        int ticks = 0;
        do
        {
            Tick();
            ticks++;
        } while (!(EntityStateMachine.FindByCustomName(body, "Weapon").state is Idle) && ticks < 500);
        return ticks;
    }
}
