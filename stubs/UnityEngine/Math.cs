//Stand-in for Unity's value types, random numbers, time and physics (the engine): only the members used
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public float magnitude => (float)Math.Sqrt(Dot(this, this));
    public Vector3 normalized => magnitude > 1E-05f ? this * (1 / magnitude) : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    /// <summary>
    /// A zero vector normalizes to zero here, so the dot is 0 and the angle is 90 degrees, whereas
    /// Unity returns 0 for such vectors.
    /// </summary>
    public static float Angle(Vector3 from, Vector3 to) => (float)(Math.Acos(Math.Max(-1, Math.Min(1, Dot(from.normalized, to.normalized)))) * 180 / Math.PI);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    //Turns (0, 0, 1) to the direction: a yaw about y after a pitch about x
    public static Quaternion LookRotation(Vector3 forward)
    {
        Vector3 direction = forward.normalized;
        double yaw = Math.Atan2(direction.x, direction.z) / 2, pitch = -Math.Asin(direction.y) / 2;
        float sy = (float)Math.Sin(yaw), cy = (float)Math.Cos(yaw), sx = (float)Math.Sin(pitch), cx = (float)Math.Cos(pitch);
        return new Quaternion(cy * sx, cx * sy, -sy * sx, cy * cx);
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b) => (this.r, this.g, this.b, a) = (r, g, b, 1);
}

public enum PrimitiveType
{
    Cube
}

public static class Random
{
    private static readonly System.Random myRandom = new System.Random();

    public static float Range(float min, float max) => min + (float)myRandom.NextDouble() * (max - min);
    /// <summary>
    /// This takes a random point in a cube and turns toward it, so there is no roll and the spread
    /// is uneven, unlike Unity's uniformly random rotation.
    /// </summary>
    public static Quaternion rotation => Quaternion.LookRotation(new Vector3(Range(-1, 1), Range(-1, 1), Range(-1, 1)));
}

public static class Time
{
    public static float fixedDeltaTime = 0.02f;
}

public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction.normalized);
}

public struct RaycastHit
{
    public Vector3 point, normal;
    public float distance;
}

public struct Plane
{
    public Vector3 normal;
    public float distance;

    public Plane(Vector3 inNormal, Vector3 inPoint) => (normal, distance) = (inNormal.normalized, -Vector3.Dot(inNormal.normalized, inPoint));
}

public static class Physics
{
    //(host) The scene's ground
    public static readonly List<Plane> ground = new List<Plane>();

    //The nearest plane along the ray; a ray that starts on a plane hits it at distance 0
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = new RaycastHit { distance = float.PositiveInfinity };
        Vector3 direction = ray.direction.normalized;
        // The layer mask is ignored and every ground plane counts, unlike Unity, which tests only
        // colliders on the mask's layers.
        foreach (Plane plane in ground)
        {
            float height = Vector3.Dot(plane.normal, ray.origin) + plane.distance;
            float distance = Math.Abs(height) < 0.01f ? 0 : -height / Vector3.Dot(plane.normal, direction);
            if (distance >= 0 && distance < hitInfo.distance)
                hitInfo = new RaycastHit { point = ray.origin + direction * distance - plane.normal * (distance == 0 ? height : 0), normal = plane.normal, distance = distance };
        }
        return hitInfo.distance <= maxDistance;
    }
}
