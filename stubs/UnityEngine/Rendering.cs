// Stand-in for the Unity engine (UnityEngine): renderers, sprites, materials, shaders and textures.
// They keep what the scripts set on them and draw nothing. Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        // rect: the sprite's area in the texture, in pixels; pivot: relative to rect (0..1).
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.rect = rect;
            return s;
        }
    }

    public class Material : Object
    {
        private const string MainTex = "_MainTex";

        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        // The renderer that made this material as its own copy (see Renderer.material).
        internal Renderer owner;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        // A copy of source's properties.
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, Vector2> kv in source.offsets)
            {
                offsets[kv.Key] = kv.Value;
            }
            foreach (KeyValuePair<string, Vector2> kv in source.scales)
            {
                scales[kv.Key] = kv.Value;
            }
        }

        public Shader shader { get; set; }

        public Vector2 mainTextureOffset
        {
            set { SetTextureOffset(MainTex, value); }
        }

        public Vector2 mainTextureScale
        {
            set { SetTextureScale(MainTex, value); }
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }

        private void SetTextureScale(string name, Vector2 value)
        {
            scales[name] = value;
        }
    }

    public class Renderer : Component
    {
        private Material shared;

        // This renderer's own material: on first use, a copy of the shared one (a blank one if none)
        // that then replaces it, so changes to it touch no other renderer.
        public Material material
        {
            get
            {
                if (shared == null || shared.owner != this)
                {
                    Material copy = shared != null ? new Material(shared) : new Material((Shader)null);
                    copy.name = (shared != null ? shared.name : "Default") + " (Instance)";
                    copy.owner = this;
                    shared = copy;
                }
                return shared;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        private Color tint = Color.white;

        public Sprite sprite { get; set; }

        public Color color
        {
            set { tint = value; }
        }

        public bool flipX { get; set; }
    }
}
