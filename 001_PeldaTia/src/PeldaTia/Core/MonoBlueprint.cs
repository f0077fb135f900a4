using UnityEngine;

namespace PeldaTia
{
    /// <summary>
    /// Base component: finds its references on Awake and sets itself up on Start
    /// </summary>
    public abstract class MonoBlueprint : MonoBehaviour
    {
        protected virtual void Awake()
        {
            GetReferences();
        }

        protected virtual void Start()
        {
            SetupParams();
        }

        protected virtual void GetReferences()
        {
        }

        protected virtual void SetupParams()
        {
        }
    }
}
