using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// A scene object that SceneMgr hides beyond its distance from the main player.
    /// </summary>
    public class SceneObjectInfo : MonoBehaviour
    {
        public float fDisappearDistance;
    }
}
