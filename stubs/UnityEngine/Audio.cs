// Stand-in for Unity's audio types: a source plays for its clip's length; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float spatialBlend;
        public float maxDistance = 500f;
        float playTime = -1f;
        bool paused;
        float pausedAt;

        public bool isPlaying
        {
            get
            {
                if (playTime < 0 || !isActiveAndEnabled) return false;
                if (paused || loop || clip == null) return !paused && clip != null;
                return Time.time - playTime < clip.length;
            }
        }
        /// <summary>
        /// Not wrapped at the clip's length, unlike Unity's playback position.
        /// </summary>
        public float time => playTime < 0 ? 0 : (paused ? pausedAt : Time.time) - playTime;
        public void Play() { playTime = Time.time; paused = false; }
        public void Stop() { playTime = -1f; paused = false; }
        public void Pause() { if (playTime >= 0 && !paused) { paused = true; pausedAt = Time.time; } }
        public void UnPause() { if (paused) { playTime += Time.time - pausedAt; paused = false; } }
    }
}
