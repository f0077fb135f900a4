// Stand-in for the Unity engine (UnityEngine): CanvasGroup, written for this project's scripts.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
