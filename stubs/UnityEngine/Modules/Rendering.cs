// Stand-in for the Unity engine (UnityEngine): rendering and art types. Nothing is drawn; they hold their data.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keeps art data and draws nothing. The camera maps points with a pinhole model over the whole
    /// screen, and the quality level is an index clamped to the names list.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }
    public enum LightType { Spot, Directional }
    public enum LightShadows { None, Hard, Soft }

    public class Texture : Object
    {
        public int width { get; set; } = 4;
        public int height { get; set; } = 4;
    }
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object
    {
        public Material() { }
    }

    public struct BoneWeight
    {
    }
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public int vertexCount { get { return vertices.Length; } }
        /// <summary>
        /// All normals become zero vectors here, while Unity computes them from the triangles.
        /// </summary>
        public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = value != null ? (Material[])value.Clone() : new Material[0]; } }
        public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; } }
        /// <summary>
        /// Returns the shared materials themselves, whereas Unity's getter gives this renderer its
        /// own copies of the materials.
        /// </summary>
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }
        public Bounds localBounds { get; set; }
    }
    public class ParticleSystemRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
        public Vector3 GetPosition(int index) { return points[index]; }
    }
    public class TrailRenderer : Renderer { public float time { get; set; } = 5f; }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class ParticleSystem : Component
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.AllGameObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy) { var c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float fieldOfView { get; set; } = 60f;

        // A pinhole camera over the whole screen.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            float scale = Screen.height / 2f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Mathf.Abs(local.z) < 1e-6f) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            return new Vector3(Screen.width / 2f + local.x / local.z * scale, Screen.height / 2f + local.y / local.z * scale, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float scale = Screen.height / 2f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var local = new Vector3((position.x - Screen.width / 2f) / scale * position.z, (position.y - Screen.height / 2f) / scale * position.z, position.z);
            return transform.TransformPoint(local);
        }
        /// <summary>
        /// The ray starts at the camera's position; Unity's starts on the near clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Directional;
        public LightShadows shadows { get; set; } = LightShadows.Soft;
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Draws nothing.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static string[] names { get; set; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
    }
}

namespace UnityEngine
{
}

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; } = "";
    }
}
