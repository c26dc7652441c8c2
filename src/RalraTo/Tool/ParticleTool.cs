using UnityEngine;

namespace RalraTo.Tool
{
    /// <summary>
    /// Shows or hides the particle effects under an object.
    /// </summary>
    public class ParticleTool
    {
        public static void ShowAllPartices(GameObject go)
        {
        }

        public static void HideAllPartices(GameObject go)
        {
        }
    }
}
