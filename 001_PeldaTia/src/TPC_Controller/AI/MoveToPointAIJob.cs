/*
 * Walks the AI character along a nav-mesh path to Point and completes the job once the remaining
 * path distance drops under 1 unit. Start must run first. It builds a PathFinderHelper that
 * reports zero distance when no path is found, so an unreachable point completes at once. That
 * helper also ends the path at the last nav-mesh corner rather than at Point itself. Complete and
 * Break both zero the movement axes.
 */
using UnityEngine;

namespace TPC_Controller.AI
{
	public class MoveToPointAIJob : AbstractAIJob
	{
		private Vector3 point;

		private PathFinderHelper pathFinder;

		private float nextTimeUpdate;

		private float updateInterval = 0.1f;

		public Vector3 Point
		{
			get
			{
				return point;
			}
			set
			{
				point = value;
			}
		}

		public override void Update(float deltaTime)
		{
			IMover mover = base.aiController.Tpc as IMover;
			if (mover == null)
			{
				return;
			}
			if (Time.time < nextTimeUpdate)
			{
				return;
			}
			Vector3 navMoveDirectionToPoint = pathFinder.GetNavMoveDirectionToPoint(Point);
			navMoveDirectionToPoint = base.aiController.transform.InverseTransformVector(navMoveDirectionToPoint);
			if (pathFinder.DistByNav < 1f)
			{
				Complete(result: true);
			}
			else
			{
				if (mover.Actions.Moving.Move == null)
				{
					return;
				}
				// When the path direction is ahead, turn and strafe follow its local x and forward
				// follows its z, scaled by 0.5, or 0.8 beyond 15 units. When it is behind, the
				// character stops and turns in place toward that side.
				if (navMoveDirectionToPoint.z > 0f)
				{
					mover.Actions.Moving.Move.TurnAxis = navMoveDirectionToPoint.normalized.x;
					mover.Actions.Moving.Move.StrafeAxis = navMoveDirectionToPoint.normalized.x;
					float speed = 0.5f;
					if (pathFinder.DistByNav > 15f)
					{
						speed = 0.8f;
					}
					mover.Actions.Moving.Move.ForwardAxis = navMoveDirectionToPoint.normalized.z * speed;
				}
				else
				{
					mover.Actions.Moving.Move.ForwardAxis = 0f;
					mover.Actions.Moving.Move.StrafeAxis = 0f;
					if (navMoveDirectionToPoint.x > 0f)
					{
						mover.Actions.Moving.Move.TurnAxis = 1f;
					}
					else
					{
						mover.Actions.Moving.Move.TurnAxis = -1f;
					}
				}
			}
		}

		public override void Start(AIController controller)
		{
			base.Start(controller);
			pathFinder = new PathFinderHelper(base.aiController.transform, noDistWhenNoPath: true);
			pathFinder.ForceAddEndPoint = false;
			nextTimeUpdate = Time.time + updateInterval;
		}

		public override void Complete(bool result)
		{
			base.Complete(result);
			ClearMovement();
		}

		public override void Break()
		{
			base.Break();
			ClearMovement();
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
	}
}
