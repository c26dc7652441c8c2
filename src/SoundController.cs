/*
 * Plays one clip at a time through a single AudioSource that is created on first use, and supports
 * pause, resume and stop. Play moves the object and enables the component. Stop, or the clip
 * ending without a pause, clears the clip and deactivates the GameObject.
 */
using UnityEngine;


public class SoundController : MonoBehaviour
{
    public virtual void Play(AudioClip clip, Vector3 position, float volume, bool loop)
    {
        // The AudioSource is added once and reused by later calls.
        if (this.audioSource == null)
        {
            this.audioSource = base.gameObject.AddComponent<AudioSource>();
        }
        this.audioSource.clip = clip;
        this.audioSource.volume = volume;
        this.audioSource.loop = loop;
        this.audioSource.Play();
        base.transform.position = position;
        // Each Play resets isBgm to false; a caller that wants it true must set it afterwards.
        this.isBgm = false;
        this.isPaused = false;
        // Play enables the component but does not reactivate a GameObject that Stop or Update
        // deactivated.
        base.enabled = true;
    }

    public virtual void Pause()
    {
        if (this.audioSource != null)
        {
            this.audioSource.Pause();
            this.isPaused = true;
        }
    }

    public virtual void Resume()
    {
        if (this.audioSource != null)
        {
            this.audioSource.UnPause();
            this.isPaused = false;
        }
    }

    public virtual void Stop(float fadeOutSecond = -1f)
    {
        if (this.audioSource != null)
        {
            if (this.audioSource.isPlaying)
            {
                this.audioSource.Stop();
            }
            // Clearing the clip makes isPlaying return false from now on.
            this.audioSource.clip = null;
        }
        base.gameObject.SetActive(false);
        base.enabled = false;
    }

    public bool isPlaying()
    {
        if (this.audioSource == null)
        {
            return false;
        }
        if (this.audioSource.clip == null)
        {
            return false;
        }
        return this.audioSource.isPlaying;
    }

    private void Update()
    {
        if (this.audioSource == null)
        {
            return;
        }
        // A finished non-looping clip deactivates this object so it can return to the pool; a
        // paused source waits for Resume or Stop.
        if (!this.audioSource.isPlaying && !this.isPaused)
        {
            this.audioSource.clip = null;
            base.gameObject.SetActive(false);
            base.enabled = false;
        }
    }

    protected AudioSource audioSource;

    /// <summary>
    /// Lets Update tell a paused source from a finished one, since both report not playing.
    /// </summary>
    private bool isPaused;

    public bool isBgm;
}
