// Stand-in for Unity's rendering types: cameras, renderers, materials with shader and property
// maps, meshes with arrays, textures and sprites. They only hold their values; nothing is drawn.
// Missing art is a blank placeholder of its name.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public float aspect => targetTexture != null ? (float)targetTexture.width / targetTexture.height : (float)Screen.width / Screen.height;

        /// <summary>Viewport (0..1, 0..1, distance) to world, by the camera's projection.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
            float w = h * aspect;
            Vector3 local = new Vector3((p.x * 2 - 1) * w, (p.y * 2 - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            float w = h * aspect;
            if (h == 0) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / w * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);
        Material[] shared = new Material[0];
        bool instanced;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { shared = new[] { value }; instanced = false; }
        }
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = false; } }

        /// <summary>Like Unity, the first read makes this renderer its own copies of its materials.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    for (int i = 0; i < shared.Length; i++)
                        if (shared[i] != null) { shared[i] = new Material(shared[i]); shared[i].name += " (Instance)"; }
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); instanced = true; }
        }
        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { shared = new[] { value }; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        /// <summary>
        /// Empty here, as this stub keeps no trail points; Unity's Clear removes every point the
        /// trail has laid down so far.
        /// </summary>
        public void Clear() { }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Unity's BakeMesh writes the current skinned pose into mesh; this stub copies the unposed
        /// sharedMesh, and leaves mesh untouched when sharedMesh is null.
        /// </summary>
        public void BakeMesh(Mesh mesh) { if (sharedMesh != null) mesh.CopyFrom(sharedMesh); }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Unity's mesh getter gives this filter its own copy of a shared mesh on first read; this
        /// stub returns sharedMesh itself, so edits through it reach every holder of that mesh. A
        /// null sharedMesh is replaced by a new empty Mesh.
        /// </summary>
        public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// These arrays are handed out and stored by reference, while Unity's Mesh copies them on
        /// every get and set. So here, editing an array read from the mesh changes the mesh without
        /// assigning the array back.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];
        internal void CopyFrom(Mesh m)
        {
            vertices = (Vector3[])m.vertices.Clone();
            normals = (Vector3[])m.normals.Clone();
            uv = (Vector2[])m.uv.Clone();
            colors = (Color[])m.colors.Clone();
            triangles = (int[])m.triangles.Clone();
        }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>Every named shader exists in the stand-in; the same name gives the same shader.</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            // Unity's Shader.Find returns null for a name that no shader has; here the first
            // lookup of any non-empty name makes a shader, so a misspelled name still yields one.
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Shader shaderRaw;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public int renderQueue = -1;

        public Material(Shader shader) { shaderRaw = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            name = source.name;
            shaderRaw = source.shaderRaw;
            renderQueue = source.renderQueue;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
        }
        protected override Object Clone() => new Material(this);

        public Shader shader { get { return shaderRaw; } set { shaderRaw = value; } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetFloat(string n, float v) => floats[n] = v;
        public float GetFloat(string n) => floats.TryGetValue(n, out float v) ? v : 0f;
        public void SetInt(string n, int v) => floats[n] = v;
        public int GetInt(string n) => (int)GetFloat(n);
        public void SetColor(string n, Color v) => colors[n] = v;
        public Color GetColor(string n) => colors.TryGetValue(n, out Color v) ? v : Color.white;
        public void SetVector(string n, Vector4 v) => vectors[n] = v;
        public Vector4 GetVector(string n) => vectors.TryGetValue(n, out Vector4 v) ? v : Vector4.zero;
        public void SetTexture(string n, Texture t) => textures[n] = t;
        public Texture GetTexture(string n) => textures.TryGetValue(n, out Texture t) ? t : null;
        public void SetTextureOffset(string n, Vector2 v) { Vector4 st = GetST(n); vectors[n + "_ST"] = new Vector4(st.x, st.y, v.x, v.y); }
        public Vector2 GetTextureOffset(string n) { Vector4 st = GetST(n); return new Vector2(st.z, st.w); }
        public void SetTextureScale(string n, Vector2 v) { Vector4 st = GetST(n); vectors[n + "_ST"] = new Vector4(v.x, v.y, st.z, st.w); }
        public Vector2 GetTextureScale(string n) { Vector4 st = GetST(n); return new Vector2(st.x, st.y); }
        Vector4 GetST(string n) => vectors.TryGetValue(n + "_ST", out Vector4 v) ? v : new Vector4(1, 1, 0, 0);
        /// <summary>
        /// Only properties set on this material count here. Unity answers from the shader's
        /// declared properties, so a property the shader declares but that was never set gives
        /// false in this stub and true in Unity.
        /// </summary>
        public bool HasProperty(string n) => floats.ContainsKey(n) || colors.ContainsKey(n) || vectors.ContainsKey(n) || textures.ContainsKey(n);
    }

    public class Texture : Object
    {
        public int width, height;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        /// <summary>
        /// Empty here, as no GPU memory is held; Unity's Release frees the texture's hardware
        /// resources.
        /// </summary>
        public void Release() { }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture;
        public Vector2 pivot;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public class Font : Object { }
    public class PhysicMaterial : Object { }
    public class TextAsset : Object
    {
        public TextAsset() { bytes = new byte[0]; }
        public TextAsset(byte[] data) { bytes = data; }
        public byte[] bytes { get; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public RenderMode renderMode;
        public Camera worldCamera;
        /// <summary>Lays out every layout group now, as Unity's canvas update does.</summary>
        public static void ForceUpdateCanvases() { foreach (var g in FindObjectsOfType<UI.HorizontalOrVerticalLayoutGroup>()) g.SetLayout(); }
    }

    public class CanvasRenderer : Component
    {
        Color color = Color.white;
        public void SetColor(Color c) => color = c;
        public Color GetColor() => color;
        public void SetAlpha(float a) => color.a = a;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0, uv1;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "MainEntity", "Entity" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }

    public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }

    public static class QualitySettings
    {
        public static BlendWeights blendWeights { get; set; } = BlendWeights.FourBones;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }
}
