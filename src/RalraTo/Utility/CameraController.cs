using UnityEngine;

namespace RalraTo.Utility
{
    /// <summary>
    /// The game camera's distance and angles around its target, with the values saved before a
    /// shake changes them.
    /// </summary>
    public class CameraController : MonoBehaviour, ICameraConfig
    {
        public Transform target;
        public float backupDistance;
        public float backupHorizontalAngle;
        public float backupVerticalAngle;

        public float CurrentCameraDistance { get; set; }
        public float CurrentHorizontalAngle { get; set; }
        public float CurrentVerticalAngle { get; set; }
        public Vector3 CenterOffset { get; set; }

        public void Calculate()
        {
        }

        public void resetBackupCameraConfig()
        {
        }
    }
}
