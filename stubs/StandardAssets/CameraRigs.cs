// Stand-in for Unity Standard Assets Cameras (UnityStandardAssets.Cameras): the base of target-following camera
// rigs. The rig calls FollowTarget once per FixedUpdate, Update or LateUpdate, as its update type says.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public abstract class AbstractTargetFollower : MonoBehaviour
    {
        public enum UpdateType { FixedUpdate, Update, LateUpdate }

        [SerializeField] protected Transform m_Target;
        [SerializeField] UpdateType m_UpdateType = UpdateType.LateUpdate;

        protected Rigidbody targetRigidbody;

        protected abstract void FollowTarget(float deltaTime);

        public void SetTarget(Transform newTransform)
        {
            m_Target = newTransform;
            targetRigidbody = newTransform != null ? newTransform.GetComponent<Rigidbody>() : null;
        }

        void Start()
        {
            SetTarget(m_Target);
        }

        void FixedUpdate()
        {
            if (m_UpdateType == UpdateType.FixedUpdate) FollowTarget(Time.deltaTime);
        }

        void Update()
        {
            if (m_UpdateType == UpdateType.Update) FollowTarget(Time.deltaTime);
        }

        void LateUpdate()
        {
            if (m_UpdateType == UpdateType.LateUpdate) FollowTarget(Time.deltaTime);
        }
    }

    // The pivot and camera a pivot-based rig carries are not read by the game's rig (AutoCamWithTargetGetter).
    public abstract class PivotBasedCameraRig : AbstractTargetFollower
    {
    }
}
