/*
 * Entering the state drops a cube primitive at the state's transform position with a random color
 * and logs each step. It then hands control straight back to the main state, so the skill takes
 * effect at once.
 */
using EntityStates;
using RoR2.Skills;

namespace Sonic
{
    public class FPSSecondary : BaseState
    {

        public override void OnEnter()
        {
            base.OnEnter();
            UnityEngine.MonoBehaviour.print("Making primitive");
            UnityEngine.GameObject primitive = UnityEngine.GameObject.CreatePrimitive(UnityEngine.PrimitiveType.Cube);
            UnityEngine.MonoBehaviour.print("Setting transform to our transform");
            primitive.transform.position = transform.position;
            UnityEngine.MonoBehaviour.print("Setting color");
            // Each RGB channel is drawn separately from 0 to 1, and alpha stays 1.
            primitive.GetComponent<UnityEngine.Renderer>().material.SetColor("_Color", new UnityEngine.Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f)));
            UnityEngine.MonoBehaviour.print("Completed!!");
            this.outer.SetNextStateToMain();
        }
    }
}
