/*
 * Moves the AI character to an interactive object and starts the TakeInteraction that takes it
 * with the chosen TakeType, polling every 0.1 seconds. The job completes once the character holds
 * the object. It breaks if the object is null, already has an active interaction, or lies within
 * 0.5 units, or if a held item's taking type competes with TakeType.
 */
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller.AI
{
	public class TakeObjectAIJob : AbstractAIJob
	{
		private InteractiveObject objectForTake;

		private TakingTypes takeType = TakingTypes.inRightHand;

		private float updateInterval = 0.1f;

		private float nextTimeUpdate;

		public InteractiveObject ObjectForTake
		{
			get
			{
				return objectForTake;
			}
			set
			{
				objectForTake = value;
			}
		}

		public TakingTypes TakeType
		{
			get
			{
				return takeType;
			}
			set
			{
				takeType = value;
			}
		}

		public override void Update(float deltaTime)
		{
			IMover mover = base.aiController.Tpc as IMover;
			if (mover == null)
			{
				return;
			}
			if (objectForTake == null)
			{
				Break();
				return;
			}
			if (Time.time < nextTimeUpdate)
			{
				return;
			}
			nextTimeUpdate = Time.time + updateInterval;
			if (objectForTake.ActiveInteractions.Length > 0)
			{
				Break();
				return;
			}
			if (mover.Actions.Moving.Move != null)
			{
				Vector3 localPosition = base.aiController.transform.InverseTransformPoint(objectForTake.ObjTransform.position);
				if (localPosition.magnitude > 0.5f)
				{
					// Forward speed is capped at 0.5 in either direction, and the turn follows the
					// object's local x.
					mover.Actions.Moving.Move.ForwardAxis = Mathf.Clamp(localPosition.normalized.z, -0.5f, 0.5f);
					mover.Actions.Moving.Move.TurnAxis = localPosition.normalized.x;
				}
				else
				{
					Break();
				}
			}
			// Only a take of this exact object with the requested taking type is started, and the
			// tick ends there.
			Interaction[] possibleInteractions = base.aiController.Tpc.GetPossibleInteractions(objectForTake).ToArray();
			foreach (Interaction interaction in possibleInteractions)
			{
				if (interaction is TakeInteraction takeInteraction && takeInteraction.SubmissiveObject == objectForTake && takeInteraction.TakingType == takeType)
				{
					takeInteraction.Start();
					return;
				}
			}
			Interaction[] activeInteractions = base.aiController.Tpc.ActiveInteractions;
			foreach (Interaction activeInteraction in activeInteractions)
			{
				// Holding this object completes the job; holding something whose taking type
				// competes with takeType breaks it.
				if (activeInteraction is HoldInteraction holdInteraction)
				{
					if (holdInteraction.SubmissiveObject == objectForTake)
					{
						Complete(result: true);
						return;
					}
					if (holdInteraction.TakingType.IsCompetitiv(takeType))
					{
						Break();
						return;
					}
				}
			}
		}

		public override void Complete(bool result)
		{
			base.Complete(result);
			IMover mover = base.aiController.Tpc as IMover;
			if (mover != null && mover.Actions.Moving.Move != null)
			{
				mover.Actions.Moving.Move.ForwardAxis = 0f;
				mover.Actions.Moving.Move.TurnAxis = 0f;
				mover.Actions.Moving.Move.StrafeAxis = 0f;
			}
		}
	}
}
