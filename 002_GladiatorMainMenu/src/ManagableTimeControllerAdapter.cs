/*
 * Bool property passing straight through to the static slow-motion flag on
 * TPC_Controller.CameraShowingInterestingEvents; nothing is saved.
 */
using UnityEngine;

public class ManagableTimeControllerAdapter : MonoBehaviour
{
    public bool EnableSlowMotion
    {
        get { return TPC_Controller.CameraShowingInterestingEvents.SlowMotionEnabled; }
        set { TPC_Controller.CameraShowingInterestingEvents.SlowMotionEnabled = value; }
    }
}
