using UnityEngine;

namespace TPC_Controller
{
    // камера, показывающая интересные события боя; замедление при показе можно выключить (панель отладки)
    public class CameraShowingInterestingEvents : MonoBehaviour
    {
        public static bool SlowMotionEnabled = true;
    }
}
