/*
 * Entering the state only returns control at once to the main state.
 */
using EntityStates;

namespace Sonic
{
    public class FPSUtility : BaseState
    {

        public override void OnEnter()
        {
            base.OnEnter();
            this.outer.SetNextStateToMain();
        }
    }
}
