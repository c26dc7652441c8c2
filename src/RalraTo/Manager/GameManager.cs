using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// Owns the frame animations and plays them each frame.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        private FrameAnimation m_FrameAnimation = new FrameAnimation();

        public void FramesActionByData(GameObject imageObj, string abname, string[] sprites)
        {
            FrameAnimation.ActionByData(imageObj, abname, sprites, m_FrameAnimation);
        }

        public void RemoveFrameAction(GameObject imageObj)
        {
            m_FrameAnimation.removeFrame(imageObj);
        }

        void Update()
        {
            m_FrameAnimation.updateFrameData();
        }
    }
}
