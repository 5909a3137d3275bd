// Engine stand-in: asset types (ScriptableObject, TextAsset, Texture2D, Sprite, Material, Mesh, Font, clips).
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            // Only Awake runs here; Unity's CreateInstance also calls OnEnable on the new object.
            var awake = Engine.FindMethod(type, "Awake");
            try { awake?.Invoke(so, null); } catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Reads the image size from a PNG or JPEG header.
        public bool LoadImage(byte[] data)
        {
            // No pixels are decoded: only width and height are kept, where Unity loads the image
            // into the texture.
            if (data == null || data.Length == 0) return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            for (int i = 2; i + 8 < data.Length && data[0] == 0xFF && data[1] == 0xD8;)
            {
                if (data[i] != 0xFF) break;
                byte marker = data[i + 1];
                int len = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
                i += 2 + len;
            }
            return data[0] == 0xFF && data[1] == 0xD8;
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Nothing sets rect, so every sprite here has an empty rect, unlike Unity, where it is the
        /// sprite's area on its texture.
        /// </summary>
        public Rect rect { get; private set; }
    }

    public class Material : Object
    {
        readonly System.Collections.Generic.Dictionary<string, Color> colors = new System.Collections.Generic.Dictionary<string, Color>();
        public Material() { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
    }

    public class Mesh : Object { }
    public class Font : Object { }
    public class Avatar : Object { }
    public class AudioClip : Object { }
    public class AnimationClip : Object { public float length { get; set; } = 1f; }

    [Serializable]
    public class RectOffset
    {
        public RectOffset() { }
    }
}
