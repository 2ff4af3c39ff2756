// Stand-in for Unity's renderers, TextMesh, ParticleSystem and Gizmos: plain state holders (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        bool instanced;
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;

        public Material sharedMaterial
        {
            get { return shared ?? (shared = new Material { name = "Default-Material" }); }
            set { shared = value; instanced = false; }
        }
        public Material material
        {
            get
            {
                if (!instanced) { shared = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
        public Material[] sharedMaterials { get { return new[] { sharedMaterial }; } set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
        public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, LocalSize)); } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        internal override Vector3 LocalSize { get { return sprite != null ? sprite.bounds.size : Vector3.zero; } }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1f, endWidth = 1f;
        public bool useWorldSpace = true;
        public int positionCount { get { return points.Length; } set { System.Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f, endWidth = 1f;
        public bool emitting = true;
        public void Clear() { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public TextAlignment alignment;
        public Font font;
        public FontStyle fontStyle;
    }

    public class ParticleSystem : Component
    {
        bool playing, paused;
        public float duration = 5f;
        public float time;

        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing && !paused; } }
        public int particleCount { get { return 0; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (var p in Each(withChildren)) { if (!p.playing) p.time = 0; p.playing = true; p.paused = false; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (var p in Each(withChildren)) { p.playing = false; p.paused = false; p.time = 0; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (var p in Each(withChildren)) if (p.playing) p.paused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { foreach (var p in Each(withChildren)) if (p.playing) return true; return false; }

        ParticleSystem[] Each(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}
