/*
 * Drives an AI character in melee against one target. At a throttled interval, Update measures the
 * nav-path distance to the target and reads whether the target is preparing, attacking or
 * retreating. It then writes the mover's forward and turn axes and starts attack, block, kick,
 * dodge or power-attack actions, with each behaviour gated by a bit in aiLevelMask. Start must run
 * before Update: it creates the PathFinderHelper, schedules the first power attack and subscribes
 * to the character's interaction events, which keep currentPreparingAttack and currentAnyAttack
 * current. Break and Complete unsubscribe and zero the axes.
 */
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller.AI
{
	public class AttackAIJob : AbstractAIJob
	{
		/// <summary>
		/// Melee reach. Update switches to its close-combat branch within this nav distance, or
		/// within twice it when distance analysis is on.
		/// </summary>
		private float attackDist = 1.5f;

		private Transform[] friendly = new Transform[0];

		/// <summary>
		/// Created in Start only when Target is already set by then. Complete removes just this
		/// block, while Break clears all of the mover's blocks.
		/// </summary>
		private TPCMoveBlock blockMoveForLookTarget;

		private Transform target;

		/// <summary>
		/// Set by the Target setter only when the target's InteractiveObject implements
		/// ITpcDataContainer, and null otherwise, which turns off the target-state reading and the
		/// velocity lead in Update.
		/// </summary>
		private InteractiveObject damageableTarget;

		private ITpcDataContainer damageableTargetData;

		/// <summary>
		/// Seconds between decisions. Start divides it by 5 when the fast-update bit is set, so 0.2
		/// becomes 0.04.
		/// </summary>
		private float updateInterval = 0.2f;

		/// <summary>
		/// Aim point in this character's local space from the last decision tick; its z is how far
		/// ahead the target is.
		/// </summary>
		private Vector3 locPoint = Vector3.zero;

		/// <summary>
		/// Bit flags read by the Can* methods: 1 block, 2 CanDoudge, 4 power attack, 8 kick, 16
		/// distance analysis, 32 fast update, 64 smart back move.
		/// </summary>
		private readonly int aiLevelMask;

		private PathFinderHelper pathFinder;

		/// <summary>
		/// Kept by the interaction event handlers. It holds an AttackPreperingInteraction in
		/// progress, while currentAnyAttack holds either that or an AttackInteraction.
		/// </summary>
		private Interaction currentPreparingAttack;

		private Interaction currentAnyAttack;

		/// <summary>
		/// Earliest time for the next power attack; Start replaces this initial 5.
		/// </summary>
		private float nextTimeForPowerAttack = 5f;

		private float nextTimeUpdate;

		/// <summary>
		/// Pushed 2 seconds ahead on each close-range tick. After the target pulls away, the far
		/// branch keeps the last ForwardAxis for up to 2 seconds.
		/// </summary>
		private float nextMoveForwardTime;

		public Transform Target
		{
			get
			{
				return target;
			}
			set
			{
				target = value;
				// A null target, or one whose object has no TPC data, leaves both caches null.
				InteractiveObject interactiveObject = InteractiveObject.Get(target);
				if (interactiveObject is ITpcDataContainer)
				{
					damageableTarget = interactiveObject;
					damageableTargetData = interactiveObject as ITpcDataContainer;
				}
				else
				{
					damageableTarget = null;
					damageableTargetData = null;
				}
			}
		}

		public float AttackDist
		{
			get
			{
				return attackDist;
			}
			set
			{
				attackDist = value;
			}
		}

		public Transform[] Friendly
		{
			get
			{
				return friendly;
			}
			set
			{
				friendly = value;
			}
		}

		/// <summary>
		/// The default 65535 sets every flag bit tested below, so all behaviours are on.
		/// </summary>
		public AttackAIJob(int aiLevelMask = 65535)
		{
			this.aiLevelMask = aiLevelMask;
		}

		private bool CanBlock()
		{
			if ((aiLevelMask & 1) == 1)
			{
				return true;
			}
			return false;
		}

		private bool CanDoudge()
		{
			if ((aiLevelMask & 2) == 2)
			{
				return true;
			}
			return false;
		}

		private bool CanPowerAttack()
		{
			if ((aiLevelMask & 4) == 4)
			{
				return true;
			}
			return false;
		}

		private bool CanKick()
		{
			if ((aiLevelMask & 8) == 8)
			{
				return true;
			}
			return false;
		}

		private bool CanDistanceAnalyze()
		{
			if ((aiLevelMask & 16) == 16)
			{
				return true;
			}
			return false;
		}

		private bool CanFastAiUpdate()
		{
			if ((aiLevelMask & 32) == 32)
			{
				return true;
			}
			return false;
		}

		private bool CanSmartBackMove()
		{
			if ((aiLevelMask & 64) == 64)
			{
				return true;
			}
			return false;
		}

		public override void Start(AIController controller)
		{
			base.Start(controller);
			pathFinder = new PathFinderHelper(base.aiController.transform);
			nextTimeForPowerAttack = Time.time + 5f + Random.value * 5f;
			InteractiveObject interactiveObject = InteractiveObject.Get(base.aiController.transform);
			IMover mover = interactiveObject as IMover;
			if (mover != null && blockMoveForLookTarget == null && Target != null)
			{
				blockMoveForLookTarget = new TPCMoveBlock(Target, 1.2f, mover);
				mover.MoveBlocks.Add(blockMoveForLookTarget);
			}
			if (mover != null && mover.Actions.Moving.Move != null)
			{
				mover.Actions.Moving.Move.StrafeAxis = 0f;
			}
			base.aiController.Tpc.OnAddActiveInteraction += OnAddActiveInteractoan;
			base.aiController.Tpc.OnRemoveActiveInteraction += OnRemoveActiveInteractoan;
			if (CanFastAiUpdate())
			{
				updateInterval /= 5f;
			}
		}

		/// <summary>
		/// A preparing interaction also counts as the current attack. The removal handler clears
		/// whichever field holds that exact interaction.
		/// </summary>
		private void OnAddActiveInteractoan(Interaction intr)
		{
			if (intr is AttackPreperingInteraction)
			{
				currentPreparingAttack = intr;
				currentAnyAttack = intr;
			}
			else if (intr is AttackInteraction)
			{
				currentAnyAttack = intr;
			}
		}

		private void OnRemoveActiveInteractoan(Interaction intr)
		{
			if (intr == currentPreparingAttack)
			{
				currentPreparingAttack = null;
			}
			if (intr == currentAnyAttack)
			{
				currentAnyAttack = null;
			}
		}

		/// <summary>
		/// True when a friend is no farther away than the target and lies ahead, meaning its
		/// normalized local direction has z above 0.3. Attacks are skipped while this holds, and an
		/// empty Friendly array gives false.
		/// </summary>
		private bool IsFriendlyInAttackZone()
		{
			float targetDist = Vector3.Distance(Target.position, base.aiController.transform.position);
			Transform[] friends = Friendly;
			foreach (Transform friend in friends)
			{
				float friendDist = Vector3.Distance(friend.position, base.aiController.transform.position);
				if (!(targetDist < friendDist) && base.aiController.transform.InverseTransformPoint(friend.position).normalized.z > 0.3f)
				{
					return true;
				}
			}
			return false;
		}

		public override void Update(float deltaTime)
		{
			// A lost target ends the job, which also zeroes the axes and unsubscribes the
			// handlers.
			if (Target == null)
			{
				Break();
				return;
			}
			if (Time.time < nextTimeUpdate)
			{
				return;
			}
			Vector3 targetPoint = Target.position;
			// Leads the target by a third of its velocity, with the part along this character's
			// forward axis removed. For example, a sideways velocity of 3 shifts the aim 1 unit
			// sideways.
			if (CanDistanceAnalyze() && damageableTargetData != null)
			{
				targetPoint += Vector3.ProjectOnPlane(damageableTargetData.Data.RigidbodyTPC.velocity / 3f, -base.aiController.transform.forward);
			}
			locPoint = base.aiController.transform.InverseTransformPoint(targetPoint);
			nextTimeUpdate = Time.time + updateInterval;
			IMover mover = base.aiController.Tpc as IMover;
			if (mover == null || mover.Actions.Moving.Move == null)
			{
				return;
			}
			// Also refreshes pathFinder.DistByNav, which every distance test below reads.
			Vector3 moveDirection = base.aiController.transform.InverseTransformVector(pathFinder.GetNavMoveDirectionToPoint(targetPoint));
			bool targetAttacking = false;
			bool targetPreparing = false;
			bool targetRetreating = false;
			float analyzeDist = 6f;
			if (CanDistanceAnalyze())
			{
				analyzeDist = 12f;
			}
			// The target's state is read only within 6 units of nav distance (12 with analysis),
			// and only while the target faces this way, with its forward having negative local z.
			if (pathFinder.DistByNav < analyzeDist && damageableTarget != null && base.aiController.transform.InverseTransformVector(Target.forward).z < 0f)
			{
				foreach (Interaction activeInteraction in damageableTarget.ActiveInteractions)
				{
					if (activeInteraction is AttackPreperingInteraction)
					{
						targetPreparing = true;
					}
					if (activeInteraction is AttackInteraction)
					{
						targetAttacking = true;
					}
				}
			}
			// Retreating means the target moves away from this character faster than 1 unit per
			// second.
			if (CanDistanceAnalyze() && damageableTargetData != null && base.aiController.transform.InverseTransformVector(damageableTargetData.Data.RigidbodyTPC.velocity).z < -1f)
			{
				targetRetreating = true;
			}
			// Far branch: with AttackDist 1.5, this is beyond 1.5 without distance analysis or
			// beyond 3 with it.
			if ((pathFinder.DistByNav > AttackDist && !CanDistanceAnalyze()) || pathFinder.DistByNav > AttackDist * 2f)
			{
				if (Time.time > nextMoveForwardTime)
				{
					// Default approach speed. Beyond 10 units it rises to 0.8. Otherwise, with
					// CanDoudge, a preparing target makes it back off at -0.5 and dodge inside
					// dodgeDist, which is 10 instead of 4 when an analysed target retreats.
					float forwardAxis = 0.5f;
					int dodgeDist = 4;
					if (CanDistanceAnalyze() && targetRetreating)
					{
						dodgeDist = 10;
						forwardAxis = 0f;
					}
					if (pathFinder.DistByNav > 10f)
					{
						forwardAxis = 0.8f;
					}
					else if (targetPreparing && CanDoudge())
					{
						forwardAxis = -0.5f;
						if (pathFinder.DistByNav < dodgeDist)
						{
							TryRandomDodge();
						}
					}
					ITpcDataContainer ownData = base.aiController.Tpc as ITpcDataContainer;
					// With smart back move, a character that cannot melee attack now stops instead
					// of advancing, and backs off inside dodgeDist.
					if (forwardAxis > 0f && CanSmartBackMove() && ownData != null && !ownData.Data.AbilityActiveData.CanMeleeAttack)
					{
						forwardAxis = 0f;
						if (pathFinder.DistByNav < dodgeDist)
						{
							forwardAxis = -0.5f;
						}
					}
					mover.Actions.Moving.Move.ForwardAxis = forwardAxis;
				}
				if (CanDistanceAnalyze() && !targetPreparing && !targetAttacking)
				{
					PowerAttackHandler();
				}
				// While its own power attack is being prepared, it charges at full axis and
				// releases an attack within twice AttackDist unless a friend is in the zone.
				if (CanDistanceAnalyze() && currentPreparingAttack != null)
				{
					mover.Actions.Moving.Move.ForwardAxis = 1f;
					if (pathFinder.DistByNav < AttackDist * 2f && mover.Actions.Attacks.AnyAttack != null && !IsFriendlyInAttackZone())
					{
						mover.Actions.Attacks.AnyAttack.StartAction(null);
					}
				}
				// Raises the block when the target is less than three times AttackDist ahead and
				// blocking is enabled; otherwise it lowers the block.
				if (!(locPoint.z < AttackDist * 3f) || !CanBlock())
				{
					if (mover.Actions.Attacks.BlockStop != null)
					{
						mover.Actions.Attacks.BlockStop.StartAction(null);
					}
				}
				else if (mover.Actions.Attacks.BlockStart != null)
				{
					mover.Actions.Attacks.BlockStart.StartAction(null);
				}
			}
			else
			{
				nextMoveForwardTime = Time.time + 2f;
				if (CanSmartBackMove() && mover.Actions.Attacks.BlockStart != null)
				{
					mover.Actions.Attacks.BlockStart.StartAction(null);
				}
				ITpcDataContainer ownData = base.aiController.Tpc as ITpcDataContainer;
				if (CanSmartBackMove() && ownData != null && !ownData.Data.AbilityActiveData.CanMeleeAttack)
				{
					mover.Actions.Moving.Move.ForwardAxis = -0.5f;
					TryRandomDodge();
				}
				// Inside two thirds of AttackDist (1.0 for 1.5), it stops or steps back and may
				// kick on a 50% roll, except when an analysed target is attacking. Farther out it
				// edges forward at 0.5, but only beyond AttackDist.
				if (pathFinder.DistByNav < AttackDist / 1.5f)
				{
					if (CanSmartBackMove())
					{
						mover.Actions.Moving.Move.ForwardAxis = 0f;
					}
					else
					{
						mover.Actions.Moving.Move.ForwardAxis = -0.5f;
					}
					if (CanKick() && mover.Actions.Attacks.AttackKick != null && Random.value > 0.5f && (!CanDistanceAnalyze() || !targetAttacking))
					{
						mover.Actions.Attacks.AttackKick.StartAction(null);
					}
				}
				else
				{
					mover.Actions.Moving.Move.ForwardAxis = pathFinder.DistByNav > AttackDist ? 0.5f : 0f;
				}
				// Acts only when the target is within about 37 degrees of straight ahead
				// (normalized z above 0.8). The default odds are a 50% attack and no dodge. An
				// attacking target changes them to 10% attack and 50% dodge, or to 1 and 1 for a
				// smart-back character that can melee. A smart-back character that cannot melee
				// gets a dodge chance of 1, and distance analysis forces the attack chance to 1.
				if (locPoint.normalized.z > 0.8f)
				{
					float attackChance = 0.5f;
					float dodgeChance = 0f;
					if (targetAttacking)
					{
						attackChance = 0.1f;
						dodgeChance = 0.5f;
						if (CanSmartBackMove() && ownData != null && ownData.Data.AbilityActiveData.CanMeleeAttack)
						{
							dodgeChance = 1f;
							attackChance = 1f;
						}
					}
					if (CanSmartBackMove() && ownData != null && !ownData.Data.AbilityActiveData.CanMeleeAttack)
					{
						dodgeChance = 1f;
					}
					if (CanDistanceAnalyze())
					{
						attackChance = 1f;
					}
					// A successful dodge ends the tick before any attack or block.
					if (Random.value < dodgeChance && mover.Actions.Moving.Move != null && CanDoudge() && TryRandomDodge())
					{
						return;
					}
					if (Random.value < attackChance)
					{
						if (!CanDistanceAnalyze())
						{
							PowerAttackHandler();
						}
						if (mover.Actions.Attacks.AnyAttack != null && !IsFriendlyInAttackZone())
						{
							mover.Actions.Attacks.AnyAttack.StartAction(null);
						}
					}
					else if (mover.Actions.Attacks.BlockStart != null && CanBlock())
					{
						mover.Actions.Attacks.BlockStart.StartAction(null);
					}
				}
			}
			// When the path direction is ahead, the turn is proportional to its local x, doubled
			// under fast update. When it is behind, the character turns fully toward that side.
			if (moveDirection.z > 0f)
			{
				float turnMultiplier = 1f;
				if (CanFastAiUpdate())
				{
					turnMultiplier = 2f;
				}
				mover.Actions.Moving.Move.TurnAxis = moveDirection.x * turnMultiplier;
			}
			else if (moveDirection.x > 0f)
			{
				mover.Actions.Moving.Move.TurnAxis = 1f;
			}
			else
			{
				mover.Actions.Moving.Move.TurnAxis = -1f;
			}
		}

		public override void Break()
		{
			base.Break();
			ClearMovement();
			IMover mover = base.aiController.Tpc as IMover;
			if (mover != null)
			{
				mover.MoveBlocks.Clear();
			}
			base.aiController.Tpc.OnAddActiveInteraction -= OnAddActiveInteractoan;
			base.aiController.Tpc.OnRemoveActiveInteraction -= OnRemoveActiveInteractoan;
		}

		private void ClearMovement()
		{
			IMover mover = base.aiController.Tpc as IMover;
			if (mover != null && mover.Actions.Moving.Move != null)
			{
				mover.Actions.Moving.Move.ForwardAxis = 0f;
				mover.Actions.Moving.Move.TurnAxis = 0f;
				mover.Actions.Moving.Move.StrafeAxis = 0f;
			}
		}

		/// <summary>
		/// Rolls a dodge side: above 0.66 means back, above 0.33 right, otherwise left. Each side
		/// is used only if a 2-unit raycast on layer mask 1, cast from one up-vector above the
		/// position, hits nothing. noBack subtracts 0.34, so 0.9 becomes 0.56 and tries right.
		/// Without smart back move, a blocked side returns false. With it, the roll is fixed at 1,
		/// so back, right and left are tried in turn.
		/// </summary>
		private bool TryRandomDodge(bool noBack = false)
		{
			IMover mover = base.aiController.Tpc as IMover;
			if (mover == null)
			{
				return false;
			}
			float choice = Random.value;
			if (CanSmartBackMove())
			{
				choice = 1f;
			}
			if (noBack)
			{
				choice -= 0.34f;
			}
			if (choice > 0.66f)
			{
				if (!Physics.Raycast(base.aiController.transform.position + base.aiController.transform.up, -base.aiController.transform.forward, 2f, 1))
				{
					mover.Actions.Moving.Move.DodgeToBack();
					return true;
				}
				if (CanSmartBackMove())
				{
					choice = 0.5f;
				}
				else
				{
					return false;
				}
			}
			if (choice > 0.33f)
			{
				if (!Physics.Raycast(base.aiController.transform.position + base.aiController.transform.up, base.aiController.transform.right, 2f, 1))
				{
					mover.Actions.Moving.Move.DodgeToRight();
					return true;
				}
				if (!CanSmartBackMove())
				{
					return false;
				}
			}
			if (!Physics.Raycast(base.aiController.transform.position + base.aiController.transform.up, -base.aiController.transform.right, 2f, 1))
			{
				mover.Actions.Moving.Move.DodgeToLeft();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Starts preparing once the cooldown has passed, then rearms it for 5 to 10 seconds, or 2
		/// to 5 with distance analysis.
		/// </summary>
		private void PowerAttackHandler()
		{
			IMover mover = base.aiController.Tpc as IMover;
			if (mover != null && !(Time.time < nextTimeForPowerAttack) && CanPowerAttack() && mover.Actions.Attacks.StartPrepering != null)
			{
				mover.Actions.Attacks.StartPrepering.StartAction(null);
				nextTimeForPowerAttack = Time.time + 5f + Random.value * 5f;
				if (CanDistanceAnalyze())
				{
					nextTimeForPowerAttack = Time.time + 2f + Random.value * 3f;
				}
			}
		}

		/// <summary>
		/// Unsubscribes as Break does, but removes only this job's move block before zeroing the
		/// axes.
		/// </summary>
		public override void Complete(bool result)
		{
			base.Complete(result);
			base.aiController.Tpc.OnAddActiveInteraction -= OnAddActiveInteractoan;
			base.aiController.Tpc.OnRemoveActiveInteraction -= OnRemoveActiveInteractoan;
			IMover mover = base.aiController.Tpc as IMover;
			if (mover != null)
			{
				mover.MoveBlocks.Remove(blockMoveForLookTarget);
			}
			if (mover != null && mover.Actions.Moving.Move != null)
			{
				mover.Actions.Moving.Move.ForwardAxis = 0f;
				mover.Actions.Moving.Move.TurnAxis = 0f;
				mover.Actions.Moving.Move.StrafeAxis = 0f;
			}
		}
	}
}
