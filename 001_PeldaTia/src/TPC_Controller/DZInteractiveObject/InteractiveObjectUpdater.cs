/*
 * Ticks every object in Initializer's list once per physics step with the fixed time step, so
 * interaction timers advance in fixed-step time.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class InteractiveObjectUpdater : MonoBehaviour
    {
        void FixedUpdate()
        {
            foreach (InteractiveObject intrObj in Initializer._allObjects)
            {
                intrObj.Update(Time.fixedDeltaTime);
            }
        }
    }
}
