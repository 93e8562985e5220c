// Stand-in for the Unity engine's rendering types: renderers, materials, textures, meshes and
// cameras keep their state; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored here; Unity's texture keeps them as its size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Cubemap : Texture { }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public int renderQueue;

        public Material(Shader shader)
        {
            name = shader.name;
        }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
            renderQueue = source.renderQueue;
            textures = new Dictionary<string, Texture>(source.textures);
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color
        {
            get => colors.TryGetValue("_Color", out Color c) ? c : Color.white;
            set => colors["_Color"] = value;
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        public void SetTexture(string name, Texture value) => textures[name] = value;

        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;

        public string[] GetTexturePropertyNames() => textures.Keys.ToArray();

        public void SetFloat(string name, float value) => floats[name] = value;

        public void SetInt(string name, int value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;

        /// <summary>
        /// True only for properties set on this material; Unity asks the shader, so a property the
        /// shader declares but nothing has set is true there and false here.
        /// </summary>
        public bool HasProperty(string name) => floats.ContainsKey(name) || colors.ContainsKey(name) || textures.ContainsKey(name);
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        Material _instance;

        // The first read gives this renderer its own copy, which becomes its shared material.
        public Material material
        {
            get
            {
                if (_instance == null || !ReferenceEquals(_instance, sharedMaterial))
                    sharedMaterial = _instance = new Material(sharedMaterial);
                return _instance;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        Color[] _colors = new Color[0];
        int[] _triangles = new int[0];

        public void Clear()
        {
            _vertices = new Vector3[0];
            _colors = new Color[0];
            _triangles = new int[0];
        }

        public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set => _vertices = (Vector3[])value.Clone(); }

        public Color[] colors { get => (Color[])_colors.Clone(); set => _colors = (Color[])value.Clone(); }

        public int[] triangles { get => (int[])_triangles.Clone(); set => _triangles = (int[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public enum CameraClearFlags { Depth = 3 }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags;
        public float depth;
        public int cullingMask = -1;

        // The active camera tagged MainCamera.
        public static Camera main => Engine.Find(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class CanvasRenderer : Component { }
}
