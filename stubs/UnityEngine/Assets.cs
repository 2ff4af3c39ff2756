// Stand-in for Unity's art/asset types (Sprite, Texture, Material, Shader, Font, TextAsset, Mesh, clips): blank state holders.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        /// <summary>
        /// Textures and sprites report 100 by 100 unless set, since no image data is ever loaded,
        /// whereas Unity reports the real size.
        /// </summary>
        public virtual int width { get; set; } = 100;
        public virtual int height { get; set; } = 100;
    }

    public class RenderTexture : Texture
    {
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue = 2000;

        public Material() { }
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            foreach (var p in source.props) props[p.Key] = p.Value;
        }
    }

    public class Font : Object
    {
    }

    public class TextAsset : Object
    {
        byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0; return Encoding.UTF8.GetString(data, bom, data.Length - bom); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class Mesh : Object
    {
    }

    public class AnimationClip : Object
    {
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }
}
