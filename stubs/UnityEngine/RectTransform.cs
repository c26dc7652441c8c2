// Stand-in for UnityEngine.RectTransform: anchors, pivot and size over the parent's rectangle,
// with Unity's plain rectangle math. A root with a screen-space Canvas covers the screen.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        Vector2 anchorMinRaw = new Vector2(0.5f, 0.5f), anchorMaxRaw = new Vector2(0.5f, 0.5f);
        Vector2 pivotRaw = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaRaw = new Vector2(100, 100);

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (t is RectTransform r)
            {
                anchorMinRaw = r.anchorMinRaw;
                anchorMaxRaw = r.anchorMaxRaw;
                pivotRaw = r.pivotRaw;
                sizeDeltaRaw = r.sizeDeltaRaw;
            }
        }

        Rect ParentRect
        {
            get
            {
                if (parentRaw is RectTransform p) return p.rect;
                Canvas c = parentRaw == null ? gameObject.GetComponent<Canvas>() : null;
                if (c != null && c.renderMode != RenderMode.WorldSpace) return new Rect(-Screen.width * 0.5f, -Screen.height * 0.5f, Screen.width, Screen.height);
                return new Rect(0, 0, 0, 0);
            }
        }

        Vector2 AnchorReference
        {
            get
            {
                Rect p = ParentRect;
                Vector2 amin = p.min + Vector2.Scale(p.size, anchorMinRaw), amax = p.min + Vector2.Scale(p.size, anchorMaxRaw);
                return amin + Vector2.Scale(amax - amin, pivotRaw);
            }
        }

        public Vector2 anchorMin { get { return anchorMinRaw; } set { Vector2 a = anchoredPosition; anchorMinRaw = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get { return anchorMaxRaw; } set { Vector2 a = anchoredPosition; anchorMaxRaw = value; anchoredPosition = a; } }
        public Vector2 sizeDelta { get { return sizeDeltaRaw; } set { sizeDeltaRaw = value; } }
        public Vector2 pivot
        {
            get { return pivotRaw; }
            set
            {
                // As in Unity, the anchored position stays and the rectangle moves around it.
                Vector2 a = anchoredPosition;
                pivotRaw = value;
                anchoredPosition = a;
            }
        }
        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference; }
            set { Vector2 p = AnchorReference + value; localPosition = new Vector3(p.x, p.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
            set { anchoredPosition = value; localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDeltaRaw, pivotRaw); }
            set { Vector2 d = value - offsetMin; sizeDeltaRaw -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivotRaw); }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDeltaRaw, Vector2.one - pivotRaw); }
            set { Vector2 d = value - offsetMax; sizeDeltaRaw += d; anchoredPosition += Vector2.Scale(d, pivotRaw); }
        }

        /// <summary>The rectangle in this transform's own space, around its pivot.</summary>
        public Rect rect
        {
            get
            {
                Rect p = ParentRect;
                Vector2 size = Vector2.Scale(p.size, anchorMaxRaw - anchorMinRaw) + sizeDeltaRaw;
                if (parentRaw == null && p.width > 0) size = p.size;
                return new Rect(-Vector2.Scale(pivotRaw, size), size);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 s = sizeDeltaRaw;
            s[i] = size - ParentRect.size[i] * (anchorMaxRaw[i] - anchorMinRaw[i]);
            sizeDeltaRaw = s;
        }

        /// <summary>Corners in world space: bottom left, top left, top right, bottom right.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
        public void GetLocalCorners(Vector3[] corners)
        {
            // A null array, or one with fewer than four slots, throws here, and so does
            // GetWorldCorners, which calls this. Unity instead logs an error and returns without
            // filling the array.
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin);
            corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax);
            corners[3] = new Vector3(r.xMax, r.yMin);
        }
    }
}
