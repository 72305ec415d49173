//Stand-in for the game's (Risk of Rain 2) body components
using System;
using UnityEngine;

namespace RoR2;

public class CharacterBody : MonoBehaviour
{
    [Flags]
    public enum BodyFlags
    {
        IgnoreFallDamage = 1,
        SprintAnyDirection = 2,
        ResistantToAOE = 4
    }

    public float baseDamage, levelDamage, baseCrit, levelCrit, baseMaxHealth, levelMaxHealth, baseArmor, baseRegen, levelRegen;
    public float baseMoveSpeed, levelMoveSpeed, baseAcceleration, baseJumpPower, baseAttackSpeed;
    public int baseJumpCount;
    public string baseNameToken;
    public GameObject crosshairPrefab, preferredPodPrefab;
    public BodyFlags bodyFlags;

    //Level 1 and no items: the base stats stand
    public float damage => baseDamage;
    public float crit => baseCrit;
    public int maxJumpCount => baseJumpCount;
}

public class CharacterMotor : MonoBehaviour
{
    public Vector3 velocity;
    public bool isGrounded;
    public int jumpCount;
    public float airControl, walkSpeedPenaltyCoefficient = 1;
    public float slipStartAngle { get; private set; }
    public float slipEndAngle { get; private set; }

    //(host) Falls while airborne and moves; then, unless rising, stands on the ground within half a metre below
    public void FixedUpdate()
    {
        if (!isGrounded)
            velocity += Vector3.down * 9.81f * Time.fixedDeltaTime;
        transform.position += velocity * Time.fixedDeltaTime;
        // Grounding here is a half-metre downward ray against the ground planes, unlike the game's
        // motor, which runs on a kinematic character controller.
        isGrounded = Physics.Raycast(new Ray(transform.position, Vector3.down), out RaycastHit hit, 0.5f, LayerIndex.world.mask) && velocity.y <= 0;
        if (isGrounded)
        {
            transform.position = hit.point;
            velocity.y = 0;
            jumpCount = 0;
        }
    }
}

public class CharacterDirection : MonoBehaviour
{
    public Vector3 forward;
}

public class ModelLocator : MonoBehaviour
{
    public Transform modelTransform;
    public bool normalizeToFloor;
}

public class ChildLocator : MonoBehaviour
{
    public int FindChildIndex(string childName)
    {
        // Only direct children are searched by name, whereas the game's ChildLocator looks names
        // up in its configured list of transforms.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.name == childName)
                return i;
        }
        return -1;
    }

    public Transform FindChild(int childIndex) => childIndex >= 0 && childIndex < transform.childCount ? transform.GetChild(childIndex) : null;
}

public class InputBankTest : MonoBehaviour
{
    public Vector3 aimDirection;
}

public enum TeamIndex
{
    Neutral,
    Player,
    Monster
}

public class TeamComponent : MonoBehaviour
{
    public TeamIndex teamIndex;
}

public class HealthComponent : MonoBehaviour
{
    public float health = 100;
    public bool alive => health > 0;
}

public class HurtBox : MonoBehaviour
{
    public HealthComponent healthComponent;
    public float volume = 4;
}
