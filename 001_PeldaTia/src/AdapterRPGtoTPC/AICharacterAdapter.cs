/*
 * Drives one AI character each physics step by connecting its RPG data (a HumanCharacter found
 * through RPGGOTransformsManager) to the AIController's current job. While a job is active,
 * FixedUpdate only adjusts that job: it may grab a better visible weapon, drop an attack on a dead
 * or unseen target, or retarget to a nearer enemy. When no job is active, a small state machine
 * cycles CheckWeapon → FindWeapons or FindEnemies and assigns take, attack or random-move jobs.
 * Both paths require aiController.Tpc to implement IWatcher and IMover.
 */
using System.Collections.Generic;
using TPC_Controller;
using UnityEngine;
using TPC_Controller.AI;
using TPC_Controller.DZInteractiveObject;
using DZ_RPG_Engine;

namespace AdapterRPGtoTPC
{
    public class AICharacterAdapter : MonoBehaviour
    {
        /// <summary>
        /// States of the no-job state machine. The field currentAiState starts at CheckWeapon,
        /// because that member has the value 0.
        /// </summary>
        enum AIState
        {
            CheckWeapon,
            FindWeapons,
            FindEnemies=5
        }

        /// <summary>
        /// Seconds left to search for a weapon before CheckWeapon runs again. It is reset to 5 each
        /// time FindWeapons is entered.
        /// </summary>
        private float findWeaponDuration = 5;


        /// <summary>
        /// Source of health, faction, AI level and carried objects for this character. Set in
        /// Start.
        /// </summary>
        HumanCharacter humanRPGObject;

        AIController aiController;

        AIState currentAiState;

        /// <summary>
        /// Living, visible characters of the same faction. Rebuilt on each tick that runs the
        /// FindEnemies scan and handed to the attack job.
        /// </summary>
        List<Transform> friends = new List<Transform>();

        /// <summary>
        /// Stop distance given to new attack jobs. It is 1.5 with no weapon, and CheckWeapon
        /// overwrites it with 1 plus the held weapon's Length.
        /// </summary>
        float attackDist = 1.5f;
        /// <summary>
        /// Time.time of the next weapon-upgrade check. A negative value means no check is scheduled
        /// yet.
        /// </summary>
        private float nextTimeDetectWeaponForTake = -1;

        void Start()
        {
            humanRPGObject = RPGGOTransformsManager.GetRPGGO(transform) as HumanCharacter;

            aiController = GetComponent<AIController>();
        }


        /// <summary>
        /// Called only while the active job is an AttackAIJob. If no visible object's transform
        /// matches the target, the attack is replaced by a move to the target's position at this
        /// moment, so the character walks to where it was last seen.
        /// </summary>
        void CheckAttackTargetIsVisible()
        {
            bool targetIsVisible = false;
            IWatcher watcher = aiController.Tpc as IWatcher;
            if (watcher == null)
            {
                return;
            }

            foreach (InteractiveObject io in watcher.GetVisible())
            {
                if (io.ObjTransform == (aiController.ActiveJob as AttackAIJob).Target)
                {
                    targetIsVisible = true;
                    break;
                }
            }
            if (!targetIsVisible)
            {
                MoveToPointAIJob moveToPointJob = new MoveToPointAIJob();
                moveToPointJob.Point = (aiController.ActiveJob as AttackAIJob).Target.position;
                aiController.ActiveJob = moveToPointJob;
            }
        }

        /// <summary>
        /// Throttled weapon-upgrade search. The first call only schedules a check 5–10 s ahead and
        /// returns null; later calls return null until that time passes, then reschedule and
        /// compare visible take interactions against what is currently held.
        /// </summary>
        Interaction CheckBetterVisibleWeaponAndTake()
        {
            if ( nextTimeDetectWeaponForTake < 0)
            {
                nextTimeDetectWeaponForTake = Time.time+5f + 5f * Random.value;
                return null;
            }
            if  (nextTimeDetectWeaponForTake > Time.time )
            {
                return null;
            }
            nextTimeDetectWeaponForTake = Time.time+5f + 5f * Random.value;
            MeleeWeapon characterTakedWeaponRight = null;
            TakingTypes currentTakingType = TakingTypes.none;
            MeleeWeapon characterTakedWeaponLeft = null;

            // Records the melee weapon held in the right hand (or both hands) and its grip, plus
            // any melee weapon held in the left hand.
            foreach (Interaction interaction in aiController.Tpc.ActiveInteractions)
            {
                MeleeWeapon currentWeapon = interaction.SubmissiveObject as MeleeWeapon;
                TakingTypes takingType = HoldInteraction.GetCurrentTakingType(currentWeapon);
                if (takingType == TakingTypes.inRightHand || takingType == TakingTypes.inBothHands)
                {
                    characterTakedWeaponRight = currentWeapon;
                    currentTakingType = takingType;
                }
                if (takingType == TakingTypes.inLeftHand)
                {
                    characterTakedWeaponLeft = currentWeapon;
                }
            }


            IWatcher watcher = aiController.Tpc as IWatcher;
            if (watcher == null)
            {
                return null;
            }
            Interaction findedBetterWeaponInteraction = null;
            foreach (Interaction interaction in watcher.GetPossibleInteractionsOnVisible())
            {
                // Take interactions with a grip other than right, left or both hands are ignored.
                if (interaction is TakeInteraction && (interaction as TakeInteraction).TakingType != TakingTypes.inBothHands &&
                    (interaction as TakeInteraction).TakingType != TakingTypes.inLeftHand &&
                    (interaction as TakeInteraction).TakingType != TakingTypes.inRightHand)
                    continue;

                TakeInteraction takeInteraction = interaction as TakeInteraction;

                MeleeWeapon weapon = interaction.SubmissiveObject as MeleeWeapon;
                if (takeInteraction != null && weapon != null)
                {
                    if (takeInteraction.TakingType == TakingTypes.inRightHand || takeInteraction.TakingType == TakingTypes.inBothHands)
                    {
                        // A right-hand or two-hand candidate returns at once when the right hand
                        // is empty or the candidate hits harder. For example, holding AttackPower
                        // 10 and seeing 12 returns that interaction.
                        if (characterTakedWeaponRight == null || weapon.AttackPower > characterTakedWeaponRight.AttackPower)
                        {
                            return interaction;
                        }
                    }
                    if (takeInteraction.TakingType == TakingTypes.inLeftHand)
                    {
                        // A better or first left-hand item (compared by MaxBlockPower) is only
                        // kept when the right hand holds a one-handed grip, never with a
                        // two-handed weapon. The last such candidate is returned after the loop
                        // unless a right-hand upgrade returns first.
                        if (characterTakedWeaponLeft == null || weapon.MaxBlockPower > characterTakedWeaponLeft.MaxBlockPower)
                        {
                            if (currentTakingType == TakingTypes.inRightHand)
                            {
                                findedBetterWeaponInteraction = interaction;//Вернём по завершение цикла
                            }
                        }
                    }
                }



            }
            return findedBetterWeaponInteraction;
        }

        void FixedUpdate()
        {
            IWatcher watcher = aiController.Tpc as IWatcher;
            IMover mover = aiController.Tpc as IMover;
            if (watcher != null && mover != null)
            {
                if (aiController.ActiveJob != null)
                {
                    // When bit 16 of AILevelMask is set and the job is an attack, the upgrade
                    // check is skipped while fighting; otherwise it runs at its own 5–10 s
                    // interval.
                    if  ( ((humanRPGObject.AILevelMask & 16) == 16) &&  aiController.ActiveJob as AttackAIJob != null )
                    { 
                    }
                    else
                    {
                        Interaction betterWeaponInteraction = CheckBetterVisibleWeaponAndTake();
                        if (betterWeaponInteraction != null)
                        {
                            betterWeaponInteraction.Start();
                        }
                    }


                    AttackAIJob attackJob = aiController.ActiveJob as AttackAIJob;
                    if (attackJob != null)
                    {
                        // A human target with health at or below zero ends the attack, and the
                        // rest of this tick is skipped.
                        RPGGameObject targetRGGO = RPGGOTransformsManager.GetRPGGO(attackJob.Target);
                        HumanCharacter targetHumanRPGGO = targetRGGO as HumanCharacter;
                        if (targetHumanRPGGO != null)
                        {
                            if (targetHumanRPGGO.CurrentHealth <= 0)
                            {
                                attackJob.Break();
                                return;
                            }
                        }
                        CheckAttackTargetIsVisible();
                    }

                    if (currentAiState == AIState.FindEnemies)
                    {
                        AttackAIJob currentAttackJob = aiController.ActiveJob as AttackAIJob;
                        // A fresh list is built each tick, so friends who died or went out of
                        // sight drop out.
                        friends = new List<Transform>();
                        foreach (InteractiveObject io in watcher.GetVisible())
                        {
                            RPGGameObject rpgGO = RPGGOTransformsManager.GetRPGGO(io.ObjTransform);
                            if (rpgGO is HumanCharacter)
                            {
                                if ((rpgGO as HumanCharacter).FractionMask == humanRPGObject.FractionMask && (rpgGO as HumanCharacter).CurrentHealth > 0)
                                {
                                    friends.Add(io.ObjTransform);
                                }
                                if ((rpgGO as HumanCharacter).FractionMask != humanRPGObject.FractionMask && (rpgGO as HumanCharacter).CurrentHealth > 0)
                                {
                                    // Retargets to a nearer enemy. With the current target 8 m
                                    // away and a visible enemy 5 m away, a new attack job on the
                                    // closer one replaces it; equal distances keep the current
                                    // target. Later candidates are compared against the newly
                                    // chosen one.
                                    if (currentAttackJob == null || Vector3.Distance(io.ObjTransform.position, aiController.transform.position) < Vector3.Distance(currentAttackJob.Target.position, aiController.transform.position))
                                    {
                                        AttackAIJob newAttackJob = new AttackAIJob(humanRPGObject.AILevelMask);
                                        newAttackJob.Target = io.ObjTransform;
                                        newAttackJob.AttackDist = attackDist;
                                        aiController.ActiveJob = newAttackJob;
                                        currentAttackJob = newAttackJob;
                                    }
                                }
                            }

                        }
                        if (currentAttackJob != null)
                        {
                            currentAttackJob.Friendly = friends.ToArray();
                        }
                    }

                    // The state machine below runs only on ticks without an active job.
                    return;
                }

                switch (currentAiState)
                {
                    case AIState.CheckWeapon:

                        bool haveWeapon = false;

                        // Only the first object carried in the right or both hands is checked. It
                        // counts as a weapon even if it isn't a Weapon, but attackDist changes
                        // only for a Weapon (Length 0.8 gives 1.8).
                        foreach (CarredObject carrObject in humanRPGObject.ClosedOnHuman.AllCarringObjects)
                        {
                            if (carrObject.UsedClosingType == CarringType.inRightHand || carrObject.UsedClosingType == CarringType.inBothHands)
                            {
                                if (carrObject.CarredRPGGameObject is Weapon)
                                {
                                    attackDist = (1 + (carrObject.CarredRPGGameObject as Weapon).Length);
                                }
                                haveWeapon = true; break;
                            }
                        }

                        if (haveWeapon)
                        {
                            currentAiState = AIState.FindEnemies;
                        }
                        else
                        {
                            currentAiState = AIState.FindWeapons;
                            findWeaponDuration = 5f;
                        }


                        break;
                    case AIState.FindWeapons:
                        foreach (InteractiveObject io in watcher.GetVisible())
                        {
                            RPGGameObject rpgGO = RPGGOTransformsManager.GetRPGGO(io.ObjTransform);
                            // Only visible weapons that nobody carries are considered.
                            if (rpgGO.CarredBy == null && rpgGO is Weapon)
                            {

                                TakeObjectAIJob takeObjectJob = new TakeObjectAIJob();
                                takeObjectJob.ObjectForTake = io;                            
                       
                                // The grip follows the weapon type: one-handed goes to the right
                                // hand, two-handed to both hands, and a shield to the left hand. A
                                // two-handed weapon or shield is skipped while anything occupies
                                // the left hand. Other types keep the TakeType the job was
                                // constructed with.
                                if  ( (rpgGO as Weapon).Weapon_Type == WeaponType.oneHand){
                                    takeObjectJob.TakeType = TakingTypes.inRightHand;
                                }else{
                                    if  ( (rpgGO as Weapon).Weapon_Type == WeaponType.twoHand ){
                                        bool rightLeftHandIsEmpty = true;
                                        foreach  (CarredObject carrObject in humanRPGObject.ClosedOnHuman.AllCarringObjects)
                                        {
                                            if  (carrObject.UsedClosingType == CarringType.inLeftHand)
                                            {
                                                rightLeftHandIsEmpty = false;
                                            }                                            
                                        }
                                        if  ( !rightLeftHandIsEmpty )
                                        {
                                            continue;
                                        }
                                        takeObjectJob.TakeType = TakingTypes.inBothHands;
                                    }else{
                                        if  ( (rpgGO as Weapon).Weapon_Type == WeaponType.shield ){
                                            bool leftHandIsEmpty = true;
                                            foreach  (CarredObject carrObject in humanRPGObject.ClosedOnHuman.AllCarringObjects)
                                            {
                                                if  (carrObject.UsedClosingType == CarringType.inLeftHand)
                                                {
                                                    leftHandIsEmpty = false;
                                                }                                            
                                            }
                                            if  ( !leftHandIsEmpty ) 
                                            {
                                                continue;
                                            }
                                            takeObjectJob.TakeType = TakingTypes.inLeftHand;
                                        }
                                    }
                                    
                                }


                                aiController.ActiveJob = takeObjectJob;

                                // Going back to CheckWeapon makes the hands be re-evaluated once
                                // the take job has finished.
                                currentAiState = AIState.CheckWeapon;
                                if (mover.Actions.Moving.Move != null)
                                {
                                    mover.Actions.Moving.Move.TurnAxis = 0;
                                }
                                // Only the first suitable weapon found gets a take job.
                                break;
                            }
                        }
                        // Wanders randomly only when no take job was assigned this tick.
                        if ((mover.Actions.Moving.Move != null) && (aiController.ActiveJob == null))
                        {
                            aiController.ActiveJob = GenerateRandomMoveJob();
                        }

                        // Counts down once per physics step. With fixedDeltaTime 0.02, the 5 s
                        // search lasts about 250 steps before falling back to CheckWeapon.
                        findWeaponDuration = findWeaponDuration - Time.fixedDeltaTime;

                        if (findWeaponDuration < 0)
                        {
                            currentAiState = AIState.CheckWeapon;
                        }
                        break;
                    case AIState.FindEnemies:
                        // Attacks the first living enemy seen, not the nearest one; the active-job
                        // branch retargets to nearer enemies on later ticks.
                        foreach (InteractiveObject io in watcher.GetVisible())
                        {
                            RPGGameObject rpgGO = RPGGOTransformsManager.GetRPGGO(io.ObjTransform);
                            HumanCharacter enemy = rpgGO as HumanCharacter;
                            if (enemy != null)
                            {
                                if (enemy.FractionMask != humanRPGObject.FractionMask && enemy.CurrentHealth > 0)
                                {
                                    AttackAIJob attackJob = new AttackAIJob(humanRPGObject.AILevelMask);
                                    attackJob.Target = io.ObjTransform;
                                    attackJob.AttackDist = attackDist;
                                    aiController.ActiveJob = attackJob;
                                    return;
                                }

                            }
                        }
                        aiController.ActiveJob = GenerateRandomMoveJob();
                        break;
                }

            }

        }

        /// <summary>
        /// Random.Range with int arguments excludes the maximum, so X and Z are whole numbers from
        /// -10 to 9 around the world origin, not around the character.
        /// </summary>
        MoveToPointAIJob GenerateRandomMoveJob()
        {
            return new MoveToPointAIJob()
            {
                Point = Vector3.zero + new Vector3(Random.Range(-10, 10), 0, Random.Range(-10, 10))
            };
        }

    }
}
