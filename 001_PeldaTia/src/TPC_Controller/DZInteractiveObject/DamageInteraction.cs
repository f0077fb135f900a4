/*
 * Resolves one hit on the submissive object, and the constructor does the work. It breaks the
 * victim's attack and attack-preparing interactions, runs the damage through every active
 * BlockInteraction, clamps negative damage to zero and then picks one outcome. Positive push
 * knocks the victim down, unless another DamageInteraction has it falling already. Otherwise,
 * positive damage raises the global OnDamage event and a light or medium reaction. Otherwise, if
 * any block was present, the global OnBlock event is raised. VirtualStart turns a falling victim
 * toward the hit, and Update ends the interaction when its exit time runs out.
 */
using UnityEngine;
using TPC_Animator;

namespace TPC_Controller.DZInteractiveObject
{
    public class DamageInteraction : Interaction
    {
        #region Values
        private DamageParameters damag;
        private bool breakOnStart;

        /// <summary>
        /// Seconds until Update breaks this interaction; the constructor replaces this value
        /// according to the chosen outcome.
        /// </summary>
        private float _timeForExit = 0.2f;

        /// <summary>
        /// True for knockdowns and medium hits. Later DamageInteractions read it through InFalling
        /// so that a second knockdown does not stack on this one.
        /// </summary>
        private bool inFalling;
        #endregion

        #region Link
        public DamageInteraction(AttackInteraction attackParent, DamageParameters damag, InteractiveObject masterObject, InteractiveObject submissiveObject) : base(masterObject, submissiveObject)
        {
            this.damag = damag;

            // Recorded before blocks change the values, for code that needs the unreduced hit.
            DamageBeforeBlock = damag.ValueDamag;
            PushBeforeBlock = damag.ValuePush;

            foreach (Interaction item in submissiveObject.ActiveInteractions)
            {
                if (item is AttackInteraction)
                {
                    item.Break();
                }

                if (item is AttackPreperingInteraction)
                {
                    item.Break();
                }
            }

            bool blockHit = false;

            // blockHit is set for each BlockInteraction present, even one whose angle check left
            // the damage unchanged.
            foreach (Interaction block in submissiveObject.ActiveInteractions)
            {
                if (block is BlockInteraction)
                {
                    (block as BlockInteraction).RecalculateDamag(this.damag);
                    blockHit = true;
                }
            }

            if (this.damag.ValueDamag < 0)
            {
                this.damag.ValueDamag = 0;
            }

            ITpcDataContainer tpcSub = SubmissiveObject as ITpcDataContainer;

            // Push takes priority over damage: a hit with push 1 and damage 5 plays the big-damage
            // animation and raises no OnDamage event.
            if (this.damag.ValuePush > 0)
            {
                foreach (Interaction item in submissiveObject.ActiveInteractions)
                {
                    // The victim is already knocked down by an earlier hit. With an exit time of
                    // 0, this interaction ends on its first Update and changes no animation.
                    if (item is DamageInteraction && ((item as DamageInteraction).InFalling) && item.SubmissiveObject == SubmissiveObject)
                    {
                        _timeForExit = 0;
                        return;
                    }
                }

                if (tpcSub != null)
                {
                    tpcSub.Data.CurrentAnimationType = AnimationType.reciveBigDamage;
                }

                _timeForExit = MathFunctions.FallingTimeForKick();

                inFalling = true;
            }
            else if (this.damag.ValueDamag > 0)
            {
                if (TPCGlobalEventSystem.OnDamage != null)
                {
                    TPCGlobalEventSystem.OnDamage(this.damag, SubmissiveObject);
                }

                foreach (Interaction item in submissiveObject.ActiveInteractions)
                {
                    if (item is AttackInteraction)
                    {
                        item.Break();
                    }

                    if (item is AttackPreperingInteraction)
                    {
                        item.Break();
                    }
                }

                // Damage above 3 is a medium hit that lasts 1 s and counts as falling. For
                // example, damage 5 gives reciveMediumDamage, while damage 2 gives reciveDamage
                // for 0.3 s.
                if (this.damag.ValueDamag > 3)
                {
                    if (tpcSub != null)
                    {
                        tpcSub.Data.CurrentAnimationType = AnimationType.reciveMediumDamage;
                    }

                    _timeForExit = 1;
                    inFalling = true;
                }
                else
                {
                    _timeForExit = 0.3f;
                    if (tpcSub != null)
                    {
                        tpcSub.Data.CurrentAnimationType = AnimationType.reciveDamage;
                    }
                }
            }
            else if (blockHit)
            {
                if (TPCGlobalEventSystem.OnBlock != null)
                {
                    TPCGlobalEventSystem.OnBlock(this.damag, SubmissiveObject);
                }
            }
        }
        #endregion

        #region GetSet
        public float DamageBeforeBlock
        {
            get; private set;
        }
        public float PushBeforeBlock
        {
            get; private set;
        }
        public DamageParameters Damag
        {
            get
            {
                return damag;
            }
        }
        public bool InFalling
        {
            get
            {
                return inFalling;
            }
        }
        #endregion

        #region BaseOverrides
        protected override void VirtualStart()
        {
            base.VirtualStart();

            if (!inFalling)
            {
                return;
            }

            // Takes the reversed hit vector in the victim's local space and flattens it onto the
            // horizontal plane. Its signed angle from local forward, positive toward +x, is the
            // turn needed for the victim to face back along the hit. A hit arriving from the
            // victim's right gives about +90°.
            Vector3 pos = SubmissiveObject.ObjTransform.InverseTransformVector(-damag.Vector);
            pos.y = 0;
            pos.Normalize();

            float angle = 0;

            if (pos.x > 0)
            {
                angle = Vector3.Angle(Vector3.forward, pos);
            }
            else
            {
                angle = -Vector3.Angle(Vector3.forward, pos);
            }

            SubmissiveObject.ObjTransform.Rotate(SubmissiveObject.ObjTransform.up, angle, Space.Self);
        }
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            _timeForExit -= deltaTime;
            if (_timeForExit < 0)
            {
                ITpcDataContainer cont = SubmissiveObject as ITpcDataContainer;
                if (cont != null)
                {
                    // Only damage animations are cleared, so a newer animation set in the meantime
                    // is kept.
                    if (cont.Data.CurrentAnimationType == AnimationType.reciveDamage || cont.Data.CurrentAnimationType == AnimationType.reciveBigDamage || cont.Data.CurrentAnimationType == AnimationType.reciveMediumDamage)
                    {
                        cont.Data.CurrentAnimationType = AnimationType.none;
                    }
                }
                
                Break();
            }
        }
        #endregion
    }
}
