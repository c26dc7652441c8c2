using UnityEngine;

namespace RalraTo.Utility
{
    /// <summary>
    /// The game camera's distance and angles around its target, with the values saved before a
    /// shake changes them: the turn-back shake returns to them, and a finished value shake saves
    /// the camera's new values as the next backup.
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

        /// <summary>
        /// Places the camera at its distance and angles (degrees) around the target and aims it at
        /// the target plus the centre offset.
        /// </summary>
        public void Calculate()
        {
            if (target == null)
            {
                return;
            }
            float ground = CurrentCameraDistance * Mathf.Cos(Mathf.Deg2Rad * CurrentVerticalAngle);
            transform.position = target.position + new Vector3(
                ground * Mathf.Cos(Mathf.Deg2Rad * CurrentHorizontalAngle),
                CurrentCameraDistance * Mathf.Sin(Mathf.Deg2Rad * CurrentVerticalAngle),
                ground * Mathf.Sin(Mathf.Deg2Rad * CurrentHorizontalAngle));
            transform.LookAt(target.position + CenterOffset);
        }

        public void resetBackupCameraConfig()
        {
            backupDistance = CurrentCameraDistance;
            backupHorizontalAngle = CurrentHorizontalAngle;
            backupVerticalAngle = CurrentVerticalAngle;
        }
    }
}
