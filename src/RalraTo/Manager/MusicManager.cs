/*
 * Turns the AudioListener on this object on or off, adding one only when it is being turned on and
 * none is there.
 */
using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// The background music and its listener.
    /// </summary>
    public class MusicManager : MonoBehaviour
    {
        public void SetAudioListener(bool value)
        {
            AudioListener listener = GetComponent<AudioListener>();
            // When switching off with no listener present, nothing is added or changed.
            if (listener == null && value)
            {
                listener = gameObject.AddComponent<AudioListener>();
            }
            if (listener != null)
            {
                listener.enabled = value;
            }
        }
    }
}
