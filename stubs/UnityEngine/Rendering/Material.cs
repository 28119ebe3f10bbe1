// Stand-in for UnityEngine's Material (the Unity engine is not available here): holds its property values, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        // The renderer that made this material as its own instance (through Renderer.material).
        internal Renderer instanceOwner;

        // Unity makes materials from a shader; the stand-in has none, so tests and the host make
        // them with this constructor. A new material is white, with no texture offset.
        public Material()
        {
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            if (source == null)
            {
                colors["_Color"] = Color.white;
                return;
            }
            name = source.name;
            foreach (var pair in source.colors) colors[pair.Key] = pair.Value;
            foreach (var pair in source.textureOffsets) textureOffsets[pair.Key] = pair.Value;
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Vector2 mainTextureOffset
        {
            get => GetTextureOffset("_MainTex");
            set => SetTextureOffset("_MainTex", value);
        }

        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : new Color(0f, 0f, 0f, 0f);

        public void SetColor(string name, Color value) => colors[name] = value;

        public Vector2 GetTextureOffset(string name) => textureOffsets.TryGetValue(name, out var v) ? v : Vector2.zero;

        public void SetTextureOffset(string name, Vector2 value) => textureOffsets[name] = value;
    }
}
