// Stand-in for UnityEngine.UI graphics: colour, material, sprite and text values, a mesh built
// through VertexHelper, and a plain text layout (fixed-size glyphs) so character positions
// exist. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        public bool raycastTarget = true;
        protected bool useLegacyMeshGeneration { get; set; } = true;
        [System.NonSerialized] internal int meshBuilds;

        public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
        public virtual Material material { get { return m_Material ?? defaultMaterial; } set { m_Material = value; } }
        public static Material defaultMaterial { get; } = new Material(Shader.Find("UI/Default"));
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        public Canvas canvas => GetComponentInParent<Canvas>();

        /// <summary>The mesh of the last rebuild, after the mesh effects.</summary>
        public List<UIVertex> Vertices { get; } = new List<UIVertex>();

        /// <summary>
        /// Rebuilds the mesh at once whenever the graphic is active and enabled, unlike Unity,
        /// which only marks it dirty and rebuilds it in the next canvas update.
        /// </summary>
        public virtual void SetVerticesDirty() { if (isActiveAndEnabled) Rebuild(); }
        /// <summary>
        /// Empty in this stub, where Unity queues a layout rebuild; SetAllDirty below likewise
        /// dirties only the vertices, not the layout or the material as Unity's does.
        /// </summary>
        public virtual void SetLayoutDirty() { }
        public virtual void SetAllDirty() { SetVerticesDirty(); }
        /// <summary>
        /// Sets the alpha at once and ignores the duration and ignoreTimeScale, unlike Unity, which
        /// fades the alpha over the duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);

        /// <summary>Builds the mesh as Unity's canvas update does: populate, then each mesh effect.</summary>
        public void Rebuild()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (BaseMeshEffect e in GetComponents<BaseMeshEffect>()) if (e.enabled) e.ModifyMesh(vh);
            Vertices.Clear();
            vh.GetUIVertexStream(Vertices);
            meshBuilds++;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            vh.Clear();
            Color32 c = color;
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
    }

    public class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        [SerializeField] Sprite m_Sprite;
        public Type type;
        public FillMethod fillMethod = FillMethod.Radial360;
        public float fillAmount = 1f;
        public bool fillClockwise = true;
        public bool preserveAspect;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetVerticesDirty(); } }
        public void SetNativeSize() { if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public Font font;
        public int fontSize = 14;
        public float lineSpacing = 1f;
        public bool supportRichText = true;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;
        public VerticalWrapMode verticalOverflow = VerticalWrapMode.Truncate;
        TextGenerator layoutGenerator;

        public virtual string text { get { return m_Text; } set { if (m_Text != (value ?? "")) { m_Text = value ?? ""; SetVerticesDirty(); } } }
        /// <summary>
        /// Fixed at 1 in this stub; Unity derives it from the canvas's scale factor or, for a
        /// non-dynamic font, from the font size.
        /// </summary>
        public float pixelsPerUnit => 1f;
        public TextGenerator cachedTextGeneratorForLayout
        {
            get
            {
                if (layoutGenerator == null) layoutGenerator = new TextGenerator();
                // Only the text, size, wrap width and line spacing feed this layout: the font,
                // rich text tags, alignment and verticalOverflow are ignored, unlike Unity's text
                // generation.
                layoutGenerator.Populate(m_Text, fontSize, horizontalOverflow == HorizontalWrapMode.Wrap ? rectTransform.rect.width : 0, lineSpacing, rectTransform.pivot);
                return layoutGenerator;
            }
        }

        /// <summary>One quad a glyph, corners top left, top right, bottom right, bottom left, as Unity's text mesh.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Color32 c = color;
            foreach (UICharInfo ch in cachedTextGeneratorForLayout.characters)
            {
                if (ch.charWidth <= 0) continue;
                Vector2 p = ch.cursorPos;
                int n = vh.currentVertCount;
                vh.AddVert(new Vector3(p.x, p.y), c, new Vector2(0, 1));
                vh.AddVert(new Vector3(p.x + ch.charWidth, p.y), c, new Vector2(1, 1));
                vh.AddVert(new Vector3(p.x + ch.charWidth, p.y - fontSize), c, new Vector2(1, 0));
                vh.AddVert(new Vector3(p.x, p.y - fontSize), c, new Vector2(0, 0));
                vh.AddTriangle(n, n + 1, n + 2);
                vh.AddTriangle(n + 2, n + 3, n);
            }
        }
        public TextGenerator cachedTextGenerator => cachedTextGeneratorForLayout;
        public virtual float preferredWidth => cachedTextGeneratorForLayout.width;
        public virtual float preferredHeight => cachedTextGeneratorForLayout.height;

        public static Vector2 GetTextAnchorPivot(TextAnchor anchor)
        {
            int i = (int)anchor;
            return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
        protected override void OnEnable() { base.OnEnable(); GetComponent<Graphic>()?.SetVerticesDirty(); }
    }

    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic = true;
    }

    public class RectMask2D : UIBehaviour
    {
        /// <summary>
        /// Gives the mask's rect in its own local space, unlike Unity, which gives it in the
        /// canvas's space.
        /// </summary>
        public Rect canvasRect => ((RectTransform)transform).rect;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount => verts.Count;
        public int currentIndexCount => indices.Count;
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) => verts.Add(new UIVertex { position = position, color = color, uv0 = uv0, normal = Vector3.back });
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        public void PopulateUIVertex(ref UIVertex v, int i) => v = verts[i];
        public void SetUIVertex(UIVertex v, int i) => verts[i] = v;

        /// <summary>The mesh as a list of triangles, three vertices each.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }
        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            for (int i = 0; i + 2 < stream.Count; i += 3)
            {
                int n = verts.Count;
                verts.Add(stream[i]); verts.Add(stream[i + 1]); verts.Add(stream[i + 2]);
                AddTriangle(n, n + 1, n + 2);
            }
        }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public struct UICharInfo
    {
        /// <summary>Top left of the glyph, in the text's local space: the text's box, as wide and
        /// high as the text, sits around the pivot with the first glyph at its top left.</summary>
        public Vector2 cursorPos;
        public float charWidth;
    }

    /// <summary>Plain layout: each glyph is fontSize wide (half that below U+0100), lines are
    /// fontSize times the spacing apart, and wrapping breaks at the given width.</summary>
    public class TextGenerator
    {
        public List<UICharInfo> characters { get; } = new List<UICharInfo>();
        public int lineCount { get; private set; }
        public float width { get; private set; }
        public float height { get; private set; }
        public int characterCount => characters.Count;

        internal void Populate(string text, int fontSize, float wrapWidth, float lineSpacing, Vector2 pivot)
        {
            characters.Clear();
            float x = 0, lineHeight = fontSize * lineSpacing;
            int line = 0;
            width = 0;
            foreach (char ch in text ?? "")
            {
                float w = ch == '\n' ? 0 : ch < 0x100 ? fontSize * 0.5f : fontSize;
                if (ch != '\n' && wrapWidth > 0 && x + w > wrapWidth && x > 0) { line++; x = 0; }
                characters.Add(new UICharInfo { cursorPos = new Vector2(x, -line * lineHeight), charWidth = w });
                if (ch == '\n') { line++; x = 0; } else x += w;
                width = Mathf.Max(width, x);
            }
            characters.Add(new UICharInfo { cursorPos = new Vector2(x, -line * lineHeight), charWidth = 0 });
            lineCount = line + 1;
            height = lineCount * lineHeight;
            Vector2 origin = new Vector2(-pivot.x * width, (1 - pivot.y) * height);
            for (int i = 0; i < characters.Count; i++) characters[i] = new UICharInfo { cursorPos = characters[i].cursorPos + origin, charWidth = characters[i].charWidth };
        }
    }
}
