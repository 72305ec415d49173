//Stand-in for the game's (Risk of Rain 2) targeting, blast attacks, effects and layers
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RoR2;

public class HuntressTracker : MonoBehaviour
{
    public float maxTrackingAngle, maxTrackingDistance;

    //The nearest live hurt box of another team within the distance and angle of the body's aim
    public HurtBox GetTrackingTarget()
    {
        // This searches on every call, whereas the game's tracker refreshes its target on a timer
        // and returns the cached one.
        HurtBox target = null;
        float nearest = maxTrackingDistance;
        TeamIndex team = GetComponent<TeamComponent>().teamIndex;
        Vector3 aim = GetComponent<InputBankTest>().aimDirection;
        foreach (HurtBox hurtBox in FindObjectsOfType<HurtBox>())
        {
            Vector3 toTarget = hurtBox.transform.position - transform.position;
            if (IsEnemy(hurtBox, team) && toTarget.magnitude <= nearest && Vector3.Angle(aim, toTarget) <= maxTrackingAngle)
            {
                target = hurtBox;
                nearest = toTarget.magnitude;
            }
        }
        return target;
    }

    internal static bool IsEnemy(HurtBox hurtBox, TeamIndex team) =>
        hurtBox.healthComponent.alive && hurtBox.healthComponent.GetComponent<TeamComponent>().teamIndex != team;
}

public class BlastAttack
{
    public enum FalloffModel
    {
        None
    }

    public Vector3 position;
    public GameObject attacker, inflictor;
    public TeamIndex teamIndex;
    public float baseDamage, baseForce, procCoefficient, radius;
    public bool canHurtAttacker, crit;
    public DamageType damageType;
    public DamageColorIndex damageColorIndex;
    public FalloffModel falloffModel;
    public EffectIndex impactEffect;

    //Hurts every live hurt box of another team within the radius
    public void Fire()
    {
        foreach (HurtBox hurtBox in UnityEngine.Object.FindObjectsOfType<HurtBox>())
        {
            if (HuntressTracker.IsEnemy(hurtBox, teamIndex) && Vector3.Distance(hurtBox.transform.position, position) <= radius)
            {
                // Base damage, doubled on a crit, comes straight off health; armor, force, falloff
                // and the proc coefficient are ignored, although the game's blast attack applies
                // them.
                hurtBox.healthComponent.health -= crit ? baseDamage * 2 : baseDamage;
            }
        }
    }
}

public static class Util
{
    public static float SphereVolumeToRadius(float volume) => (float)Math.Pow(3 * volume / (4 * Math.PI), 1.0 / 3);

    /// <summary>
    /// Luck and the master are ignored, unlike the game, where luck grants extra rolls.
    /// </summary>
    public static bool CheckRoll(float percentChance, float luck, object master) => UnityEngine.Random.Range(0, 100) < percentChance;
}

public class EffectData
{
    public Vector3 origin, start;
    public Quaternion rotation;
    public float scale;
}

public static class EffectManager
{
    public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit) =>
        UnityEngine.Object.Instantiate(effectPrefab).transform.position = effectData.origin;
}

public enum EffectIndex
{
    Invalid = -1
}

public static class EffectCatalog
{
    private static readonly List<GameObject> myEffects = new List<GameObject>();

    public static EffectIndex FindEffectIndexFromPrefab(GameObject effectPrefab)
    {
        if (!myEffects.Contains(effectPrefab))
            myEffects.Add(effectPrefab);
        return (EffectIndex)myEffects.IndexOf(effectPrefab);
    }
}

public struct LayerIndex
{
    public static LayerIndex world = new LayerIndex { intVal = 11 }, noCollision = new LayerIndex { intVal = 12 };
    public int intVal;
    public int mask => 1 << intVal;
}

public enum DamageType
{
    Generic
}

public enum DamageColorIndex
{
    Default
}
