/*
 * Runs the primary skill as an entity state that picks one of three actions when it starts, based
 * on whether the body is grounded and whether the tracker has a target. On the ground it hops off
 * the surface normal. In the air it homes onto the tracked target or dashes forward. FixedUpdate
 * drives the chosen action each tick until it hits, loses the target or runs out its duration, and
 * then returns to the main state. The chosen action also sets the interrupt priority and the jump
 * count it uses up.
 */
using EntityStates;
using RoR2;
using UnityEngine;

namespace Sonic
{
    public class SonicPrimary : BaseState
    {

        /// <summary>
        /// Read in OnEnter from the HuntressTracker that Sonic.Awake adds to the body.
        /// </summary>
        private HuntressTracker myTracker;
        private HurtBox myTarget;
        /// <summary>
        /// Only the authority picks the action in OnEnter, so on other clients this stays 0 and
        /// only the ground-action branch of FixedUpdate runs.
        /// </summary>
        private int actionType = 0;
        private readonly float totalDuration = 0.25f;
        private float duration;

        //ActionTypes: 
        //		0: Idling
        //		1: Jumping
        //		2: Spinning
        public override void OnEnter()
        {
            base.OnEnter();

            // The default is 0.25 s; the branches below scale it to 0.5 s when grounded, 0.375 s
            // for homing and 0.25 s for the dash.
            duration = totalDuration;


            myTracker = GetComponent<HuntressTracker>();


            // Velocity and jump-count changes are made only on the authority, which owns this
            // body's motion.
            if (base.isAuthority)
            {
                
                actionType = 0;
                if (base.characterMotor.isGrounded)
                {
                    duration = totalDuration*2;
                    base.SmallHop(base.characterMotor, 1.0f);
                    RaycastHit hit;                
                    Ray ray = new Ray
                    {
                        direction = Vector3.down,
                        origin = base.transform.position
                    };
                    // Pushes along the normal of the world surface within 10 units below, so on
                    // flat ground this adds 25 upward and on a slope it also pushes away from the
                    // hill.
                    if (Physics.Raycast(ray, out hit, 10f, LayerIndex.world.mask))
                    {
                        base.characterMotor.velocity += (hit.normal * 25);
                    }
                }
                else if (!base.characterMotor.isGrounded && myTracker.GetTrackingTarget() && base.characterMotor.jumpCount < (base.characterBody.maxJumpCount+1))
                {
                    // Homing is taken only if a target exists and jumpCount is still below
                    // maxJumpCount + 1; otherwise the next branch tries a plain dash.
                    myTarget = myTracker.GetTrackingTarget();
                    actionType = 2;
                    duration = totalDuration * 1.5f;
                    EffectData effectDataA = new EffectData
                    {
                        rotation = Quaternion.LookRotation(base.characterDirection.forward),
                        scale = 2f,
                        start = base.transform.position,
                        origin = base.transform.position
                    };
                    EffectManager.SpawnEffect(Resources.Load<GameObject>("prefabs/effects/boostjumpeffect"), effectDataA, true);
                    EffectManager.SpawnEffect(Resources.Load<GameObject>("prefabs/effects/feathereffect"), effectDataA, true);
                }
                else if (base.characterMotor.jumpCount < (characterBody.maxJumpCount+1))
                {
                    actionType = 1;
                    duration = totalDuration ;
                    EffectData effectDataJ = new EffectData
                    {
                        rotation = Quaternion.LookRotation(base.characterDirection.forward),
                        scale = 2f,
                        start = base.transform.position,
                        origin = base.transform.position
                    };
                    EffectManager.SpawnEffect(Resources.Load<GameObject>("prefabs/effects/boostjumpeffect"), effectDataJ, true);
                }
                else
                {
                    // No air action is left, so the state ends right away.
                    outer.SetNextStateToMain();
                }
            }

            //Animation stuff
            PlayCrossfade("FullBody, Override", "WhirlwindAir", "Whirlwind.playbackRate", duration, 0.1f);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (actionType ==0)
            {
                // Slows walking to 75% while the ground hop plays; OnExit restores it to 1.
                base.characterMotor.walkSpeedPenaltyCoefficient = 0.75f;
                
            }
            if (actionType == 1)
            {
                // The velocity is reset every tick, so the dash flies in a straight line at 35
                // along the facing direction and ignores gravity.
                base.characterMotor.velocity = base.characterDirection.forward * 35;
            }
            if (actionType == 2)
            {
                // The target's health and existence are checked each tick, so a target that dies
                // or vanishes ends the homing through the else branch.
                if (myTarget && myTarget.healthComponent.alive)
                {
                    // Steers straight at the target at 100 units per second and turns the body to
                    // face it.
                    Vector3 nextVelocity = (myTarget.transform.position - base.transform.position).normalized * 100f; 

                    base.characterMotor.velocity = nextVelocity;
                    base.characterDirection.forward = base.characterMotor.velocity.normalized;
                    // The hit range is the radius of a sphere with the target's volume plus 2; a
                    // volume of about 4.19 gives radius 1, so contact happens within 3 units.
                    float radiusHit = Util.SphereVolumeToRadius(myTarget.volume);
                    if (Vector3.Distance(base.transform.position, myTarget.transform.position) < (radiusHit + 2f))
                    {
                        // The blast has no falloff and uses the same radius as the contact check,
                        // dealing 10 × damageStat to enemies caught in it.
                        new BlastAttack
                        {
                            position = base.transform.position,
                            baseForce = 500f,
                            attacker = base.gameObject,
                            inflictor = base.gameObject,
                            teamIndex = base.GetTeam(),
                            baseDamage = 10f * this.damageStat,
                            canHurtAttacker = false,
                            damageType = DamageType.Generic,
                            crit = Util.CheckRoll(this.critStat, 0f, null),
                            damageColorIndex = DamageColorIndex.Default,
                            falloffModel = BlastAttack.FalloffModel.None,
                            impactEffect = EffectCatalog.FindEffectIndexFromPrefab(Resources.Load<GameObject>("prefabs/effects/omnieffect/omniimpactvfxlightning")),
                            procCoefficient = 1f,
                            radius = radiusHit +2f
                            
                        }.Fire();
                        EffectData effectDataJ = new EffectData
                        {
                            rotation = Quaternion.identity,
                            scale = 1f,
                            start = base.transform.position,
                            origin = base.transform.position
                        };
                        EffectManager.SpawnEffect(Resources.Load<GameObject>("prefabs/effects/helfireigniteeffect"), effectDataJ, true);
                        // Bounces the body upward after the hit.
                        base.characterMotor.velocity = Vector3.up * 20;
                        // Resetting to 0 here means the timeout check below does not add to
                        // jumpCount, so a landed hit does not use up an air action.
                        actionType = 0;
                        outer.SetNextStateToMain();
                        
                    }
                }
                else
                {
                    // When the target is lost, the body slows to 12 along its current heading and
                    // uses up one air action.
                    actionType = 0;
                    base.characterMotor.velocity = base.characterMotor.velocity.normalized * 12;
                    base.characterMotor.jumpCount += 1;
                    outer.SetNextStateToMain();
                }
            }
            // Runs even in the tick where a branch above already requested the main state. Only
            // the dash and homing actions, not the ground hop, cut speed to 12 and count a jump.
            if (base.isAuthority && base.fixedAge >= this.duration)
            {
                if (actionType == 1 || actionType == 2)
                {
                    base.characterMotor.velocity = base.characterMotor.velocity.normalized * 12;
                    base.characterMotor.jumpCount += 1;
                }
                outer.SetNextStateToMain();
            }
        }
        public override void OnExit()
        {
            PlayAnimation("FullBody, Override", "WhirlwindAirExit");
            // Undoes the 0.75 walk penalty the ground action sets.
            base.characterMotor.walkSpeedPenaltyCoefficient = 1f;
            base.OnExit();
        }
        /// <summary>
        /// During the hop, states at Skill priority can interrupt. While dashing or homing, only
        /// PrioritySkill or higher can cut in.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            if (actionType == 0)
            {
                return InterruptPriority.Skill; 
            }
            return InterruptPriority.PrioritySkill;
        }
    }
}
