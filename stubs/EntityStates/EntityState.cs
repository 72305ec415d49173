//Stand-in for the game's (Risk of Rain 2) entity states
using System;
using RoR2;
using UnityEngine;

namespace EntityStates;

public enum InterruptPriority
{
    Any,
    Skill,
    PrioritySkill
}

public struct SerializableEntityStateType
{
    public SerializableEntityStateType(Type stateType) => this.stateType = stateType;

    public Type stateType { get; }
}

public class EntityState
{
    public EntityStateMachine outer;
    public float fixedAge;

    public GameObject gameObject => outer.gameObject;
    public Transform transform => outer.transform;
    public T GetComponent<T>() => outer.GetComponent<T>();
    public CharacterBody characterBody => GetComponent<CharacterBody>();
    public CharacterMotor characterMotor => GetComponent<CharacterMotor>();
    public CharacterDirection characterDirection => GetComponent<CharacterDirection>();

    //Single player: the local body has authority
    public bool isAuthority => true;

    public TeamIndex GetTeam() => GetComponent<TeamComponent>().teamIndex;

    //No animator here
    public void PlayAnimation(string layerName, string animationStateName)
    {
    }

    /// <summary>
    /// Empty in this stub, unlike the game, which crossfades the model's animator to the named
    /// state.
    /// </summary>
    public void PlayCrossfade(string layerName, string animationStateName, string playbackRateParam, float duration, float crossfadeDuration)
    {
    }

    public virtual void OnEnter()
    {
    }

    public virtual void FixedUpdate() => fixedAge += Time.fixedDeltaTime;

    public virtual void OnExit()
    {
    }

    public virtual InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Any;
}

public class BaseState : EntityState
{
    public float damageStat, critStat;

    public override void OnEnter()
    {
        base.OnEnter();
        // Only damage and crit are copied here, whereas the game's BaseState also copies attack
        // speed, move speed and other stats.
        damageStat = characterBody.damage;
        critStat = characterBody.crit;
    }

    //Leaves the ground, rising at least at the speed
    public void SmallHop(CharacterMotor characterMotor, float hopVelocity)
    {
        characterMotor.isGrounded = false;
        characterMotor.velocity.y = Math.Max(characterMotor.velocity.y, hopVelocity);
    }
}

public class Idle : EntityState
{
}
