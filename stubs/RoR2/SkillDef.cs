//Stand-in for the game's (Risk of Rain 2) skill definitions and families
using EntityStates;
using UnityEngine;

namespace RoR2.Skills;

/// <summary>
/// Fields only: the game's SkillDef also carries methods for readiness and stock use, absent here.
/// </summary>
public class SkillDef : ScriptableObject
{
    public SerializableEntityStateType activationState;
    public string activationStateMachineName, skillDescriptionToken, skillName, skillNameToken;
    public int baseMaxStock, rechargeStock, requiredStock, stockToConsume;
    public float baseRechargeInterval, shootDelay;
    public bool beginSkillCooldownOnSkillEnd, canceledFromSprinting, fullRestockOnAssign, isBullets, isCombatSkill, mustKeyPress, noSprint;
    public InterruptPriority interruptPriority;
}

public class SkillFamily : ScriptableObject
{
    public struct Variant
    {
        public SkillDef skillDef;
        public string unlockableName;
        public ViewablesCatalog.Node viewableNode;
    }

    public Variant[] variants;
}
