/*
 * Steers an agent along a nav-mesh path toward a point and keeps the remaining path length in
 * DistByNav. GetNavMoveDirectionToPoint recomputes the path at most once per second. Between
 * recomputes it drops waypoints within 1 unit and points at the first one left, or straight at the
 * point when none remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace TPC_Controller.AI
{
	public class PathFinderHelper
	{
		private float _nextTimeUpdateNVPath;

		private float _distByNav;

		private List<Vector3> _path = new List<Vector3>();

		private Transform transOfAgent;

		private bool _forceAddEndPoint = true;

		private bool _noDistWhenNoPath;

		public float DistByNav
		{
			get
			{
				return _distByNav;
			}
		}

		public bool ForceAddEndPoint
		{
			get
			{
				return _forceAddEndPoint;
			}
			set
			{
				_forceAddEndPoint = value;
			}
		}

		public PathFinderHelper(Transform agent, bool noDistWhenNoPath = false)
		{
			transOfAgent = agent;
			_noDistWhenNoPath = noDistWhenNoPath;
		}

		public Vector3 GetNavMoveDirectionToPoint(Vector3 point)
		{
			if (Time.time < _nextTimeUpdateNVPath)
			{
				if (CheckPathComplited())
				{
					return (point - transOfAgent.position).normalized;
				}
				return (_path[0] - transOfAgent.position).normalized;
			}
			_path.Clear();
			_distByNav = Vector3.Distance(point, transOfAgent.position);
			if (_noDistWhenNoPath)
			{
				_distByNav = 0f;
			}
			NavMeshPath navMeshPath = new NavMeshPath();
			// Both ends are snapped to the nav mesh within 3 units on area mask 1. A path whose
			// last corner stops over 1 unit from the snapped target is discarded, which leaves the
			// path empty and DistByNav at the straight-line distance, or 0 with noDistWhenNoPath.
			if (NavMesh.SamplePosition(point, out var targetHit, 3f, 1) && NavMesh.SamplePosition(transOfAgent.position, out var agentHit, 3f, 1) && NavMesh.CalculatePath(agentHit.position, targetHit.position, 1, navMeshPath) && Vector3.Distance(navMeshPath.corners[navMeshPath.corners.Length - 1], targetHit.position) < 1f)
			{
				// Starts at the agent's own position, which CheckPathComplited removes at once.
				_path.Add(transOfAgent.position);
				_path.Add(agentHit.position);
				_path.AddRange(navMeshPath.corners);
				if (_forceAddEndPoint)
				{
					_path.Add(point);
				}
				RecalcPathLength();
			}
			_nextTimeUpdateNVPath = Time.time + 1f;
			if (CheckPathComplited())
			{
				return (point - transOfAgent.position).normalized;
			}
			return (_path[0] - transOfAgent.position).normalized;
		}

		private bool CheckPathComplited()
		{
			bool removedAny = false;
			while (_path.Count > 0 && (_path[0] - transOfAgent.position).sqrMagnitude < 1f)
			{
				_path.RemoveAt(0);
				removedAny = true;
			}
			if (removedAny)
			{
				RecalcPathLength();
			}
			if (_path.Count == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sums segment lengths from the agent through each waypoint; for example, waypoints
		/// (3,0,0) and (3,4,0) from the origin give 7.
		/// </summary>
		private void RecalcPathLength()
		{
			Vector3 previous = transOfAgent.position;
			_distByNav = 0f;
			foreach (Vector3 item in _path)
			{
				_distByNav += Vector3.Distance(previous, item);
				previous = item;
			}
		}
	}
}
