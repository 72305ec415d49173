//Stand-in for the game's (Risk of Rain 2) entity state machine
using System;
using EntityStates;
using UnityEngine;

namespace RoR2;

public class EntityStateMachine : MonoBehaviour
{
    public string customName;
    public SerializableEntityStateType mainStateType;
    public EntityState state;
    private EntityState myNextState;

    public void Awake() => SetState(NewMainState());

    public static EntityStateMachine FindByCustomName(GameObject gameObject, string customName) =>
        Array.Find(gameObject.GetComponentsInChildren<EntityStateMachine>(), machine => machine.customName == customName);

    //(host) The next state, entered on the next fixed tick
    public void SetNextState(EntityState newNextState) => myNextState = newNextState;

    public void SetNextStateToMain() => SetNextState(NewMainState());

    //(host) Taken only when the current state lets that priority through
    public bool SetInterruptState(EntityState newNextState, InterruptPriority interruptPriority)
    {
        if (state != null && state.GetMinimumInterruptPriority() > interruptPriority)
            return false;
        SetNextState(newNextState);
        return true;
    }

    //(host) Enters a pending state, then runs the current one
    public void FixedUpdate()
    {
        if (myNextState != null)
            SetState(myNextState);
        state.FixedUpdate();
    }

    private EntityState NewMainState() => (EntityState)Activator.CreateInstance(mainStateType.stateType);

    private void SetState(EntityState newState)
    {
        myNextState = null;
        state?.OnExit();
        state = newState;
        state.outer = this;
        state.OnEnter();
    }
}
