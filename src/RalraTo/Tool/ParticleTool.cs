using UnityEngine;

namespace RalraTo.Tool
{
    /// <summary>
    /// Shows or hides the particle effects under an object, inactive children included.
    /// </summary>
    public class ParticleTool
    {
        public static void ShowAllPartices(GameObject go)
        {
            SetParticlesVisible(go, true);
        }

        public static void HideAllPartices(GameObject go)
        {
            SetParticlesVisible(go, false);
        }

        static void SetParticlesVisible(GameObject go, bool visible)
        {
            foreach (ParticleRenderer particle in go.GetComponentsInChildren<ParticleRenderer>(true))
            {
                particle.enabled = visible;
            }
        }
    }
}
