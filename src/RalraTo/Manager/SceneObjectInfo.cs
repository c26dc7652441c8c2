using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// A scene object that SceneMgr hides beyond its distance from the main player; it registers
    /// itself when it wakes.
    /// </summary>
    public class SceneObjectInfo : MonoBehaviour
    {
        public float fDisappearDistance;

        void Awake()
        {
            SceneMgr.Instance.AddObject(this);
        }
    }
}
