// Stand-in for Unity Standard Assets Cameras (UnityStandardAssets.Cameras): the base of target-following camera
// rigs. The rig calls FollowTarget once per FixedUpdate, Update or LateUpdate, as its update type says;
// with no active target it first looks for the object tagged "Player", as the library's auto-targeting does.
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
            FindPlayer();
        }

        void FindPlayer()
        {
            if (m_Target != null && m_Target.gameObject.activeSelf) return;
            var player = GameObject.FindGameObjectWithTag("Player");
            if (player != null) SetTarget(player.transform);
        }

        void FixedUpdate()
        {
            FindPlayer();
            if (m_UpdateType == UpdateType.FixedUpdate) FollowTarget(Time.deltaTime);
        }

        void Update()
        {
            FindPlayer();
            if (m_UpdateType == UpdateType.Update) FollowTarget(Time.deltaTime);
        }

        void LateUpdate()
        {
            FindPlayer();
            if (m_UpdateType == UpdateType.LateUpdate) FollowTarget(Time.deltaTime);
        }
    }

    // The pivot and camera a pivot-based rig carries are not read by the game's rig (AutoCamWithTargetGetter).
    public abstract class PivotBasedCameraRig : AbstractTargetFollower
    {
    }
}
