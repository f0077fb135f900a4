// Stand-in for the Unity editor (UnityEditor.Events): UnityEventTools, with which a scene or prefab gets an inspector-bound call.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { unityEvent.persistent.Add(call); }
    }
}
