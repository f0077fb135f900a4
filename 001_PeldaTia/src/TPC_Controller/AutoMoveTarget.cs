/*
 * Bundles the parameters of an automatic move toward a transform: speed, an absolute deadline and
 * a delay after completion. The constructor used decides whether the move finishes by a final
 * facing direction or inside a max/min distance band. DataTPC carries one in its AutoMoveTarget
 * property.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class AutoMoveTarget
    {
        private CompleteTypes _type;

        private Transform _objTransform;
        public enum CompleteTypes
        {
            byDirectionAndPoint,
            byMaxAndMinDist
        }
        public System.Action<bool> OnComplite;

        private float _maxDist = 1;
        private float _minDist = 0.5f;
        
        private Vector3 _endForward = Vector3.forward;

        private float _speed = 1f;
        private float _breakTime = 3f;

        private float _delayAfterComplited = 1f;
        /// <summary>
        /// Leaves _type at its default, byDirectionAndPoint, the enum's first member, while MaxDist
        /// and MinDist keep 1 and 0.5.
        /// </summary>
        public AutoMoveTarget(Transform objTrans, Vector3 endForward, float speed = 0.5f, float maxTime = 2f)
        {
            _objTransform = objTrans;
            _endForward = endForward;
            _speed = speed;
            // The deadline is absolute game time: created at Time.time 10 with maxTime 2,
            // BreakTime reads 12.
            _breakTime = Time.time + maxTime;
        }
        public AutoMoveTarget(Transform objTrans, float maxDist, float minDist,  float speed = 0.5f, float maxTime = 2f)
        {
            _type = CompleteTypes.byMaxAndMinDist;
            _objTransform = objTrans;
            _maxDist = maxDist;
            _minDist = minDist;
            _speed = speed;
            _breakTime = Time.time + maxTime;
        }
        public CompleteTypes Type { get { return _type; } }

        public float MaxDist{ get { return _maxDist; } }
        public float MinDist { get { return _minDist; } }

        /// <summary>
        /// Read from the transform on every access, so a target that moves reports where it is now.
        /// </summary>
        public Vector3 EndPoint { get { return _objTransform.position; } }
        public Vector3 EndForward { get { return _endForward; } }
        public float Speed { get { return _speed; } }

        public float BreakTime { get { return _breakTime; } }
        public float DelayAfterComplited { get { return _delayAfterComplited; } }
    }
}
