// Stand-in for the Unity engine (UnityEngine): LayerMask, written for this project's scripts.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // Unity's built-in layers; any other name gets the next free user layer (8..31) the first time it is asked for.
        private static readonly string[] LayerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
        private static readonly string[] Names = new string[32];
        private static readonly object Gate = new object();

        static LayerMask() => Array.Copy(LayerNames, Names, LayerNames.Length);

        [SerializeField] private int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= 32) return "";
            lock (Gate) return Names[layer] ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (Gate)
            {
                int index = Array.IndexOf(Names, layerName);
                if (index >= 0) return index;
                for (int i = 8; i < 32; i++)
                {
                    if (Names[i] != null) continue;
                    Names[i] = layerName;
                    return i;
                }
                return -1;
            }
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }

        public override string ToString() => m_Mask.ToString();
    }
}
