// Stand-in for Unity's renderers, TextMesh, ParticleSystem and Gizmos: plain state holders (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        bool instanced;
        public int sortingOrder;
        public string sortingLayerName = "Default";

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
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1f;
    }

    public class ParticleSystem : Component
    {
        bool playing, paused;
        public float time;

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (var p in Each(withChildren)) { if (!p.playing) p.time = 0; p.playing = true; p.paused = false; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (var p in Each(withChildren)) { p.playing = false; p.paused = false; p.time = 0; } }
        /// <summary>
        /// Clear does nothing in this stub, unlike Unity, which removes the live particles of the
        /// system and, by default, of its children.
        /// </summary>
        public void Clear() { }

        ParticleSystem[] Each(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
