// Stand-in for UnityEngine.UI.ContentSizeFitter: sizes its RectTransform to the preferred size of
// the layout group beside it, which the group works out when it lays out its children.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit = FitMode.Unconstrained;
        public FitMode verticalFit = FitMode.Unconstrained;

        internal void Fit(Vector2 preferred)
        {
            var rt = (RectTransform)transform;
            if (horizontalFit != FitMode.Unconstrained) rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, preferred.x);
            if (verticalFit != FitMode.Unconstrained) rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, preferred.y);
        }
    }
}
