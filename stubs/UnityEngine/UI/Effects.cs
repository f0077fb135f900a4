// Stand-in for the Unity engine (UnityEngine.UI): Mask, written for this project's scripts.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Mask : UIBehaviour
    {
    }
}
