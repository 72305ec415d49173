/*
 * Entering the state does nothing but return straight to the main state.
 */
using EntityStates;

namespace Sonic
{
    public class FPSSpecial : BaseState
    {
        public override void OnEnter()
        {
            base.OnEnter();
            this.outer.SetNextStateToMain();
        }
    }
}
