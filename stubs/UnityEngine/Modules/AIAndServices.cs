// Stand-in for the Unity engine (UnityEngine.AI, RemoteSettings): the navigation mesh is the open floor at
// height 0, so a path is a straight line; remote settings are a local table a host or a test may fill.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }
    public static class NavMesh
    {
        /// <summary>
        /// areaMask is ignored here, so every point counts as walkable; Unity samples only the
        /// areas whose bits are set in the mask.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            var onFloor = new Vector3(sourcePosition.x, 0f, sourcePosition.z);
            float d = Mathf.Abs(sourcePosition.y);
            hit = new NavMeshHit { position = onFloor, distance = d, hit = d <= maxDistance };
            return hit.hit;
        }
        /// <summary>
        /// areaMask is ignored, and the result is always true with a two-corner path; Unity returns
        /// false when no path exists and can give partial paths.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }
}

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;
        public static void ForceUpdate() { Updated?.Invoke(); }
        public static bool GetBool(string key, bool defaultValue = false) { return Values.TryGetValue(key, out var v) ? Convert.ToBoolean(v) : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) ? Convert.ToInt32(v) : defaultValue; }
    }
}
