// Stand-in for Unity Standard Assets CrossPlatformInput (UnityStandardAssets.CrossPlatformInput): named virtual
// axes that touch controls register and update, and virtual buttons a host or a test presses.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
        static readonly Dictionary<string, int> buttonDownFrames = new Dictionary<string, int>();

        public static bool AxisExists(string name)
        {
            return axes.ContainsKey(name);
        }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name))
            {
                Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
                return;
            }
            axes.Add(axis.name, axis);
        }

        public static void UnRegisterVirtualAxis(string name)
        {
            axes.Remove(name);
        }

        // An axis nobody registered reads 0.
        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out var axis) ? axis.value : 0f;
        }

        // A host or a test presses a virtual button; like Input.Press, the press is seen until the end of the next frame.
        public static void SetButtonDown(string name)
        {
            buttonDownFrames[name] = Time.frameCount;
        }

        public static bool GetButtonDown(string name)
        {
            return buttonDownFrames.TryGetValue(name, out int frame) && (frame == Time.frameCount || frame == Time.frameCount - 1);
        }

        public class VirtualAxis
        {
            internal float value;

            public string name { get; private set; }

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public void Update(float value)
            {
                this.value = value;
            }

            // Unregisters this axis; an axis registered since under the same name stays.
            public void Remove()
            {
                if (axes.TryGetValue(name, out var registered) && registered == this) axes.Remove(name);
            }
        }
    }
}
