/*
 * Tests SoundController, which plays a clip on its own object, and SceneAudioManager, which sets
 * up the AudioSources under its object. A one-second clip is used so that frame counts stand for
 * play time. Playback is paused midway, resumed, and the object must switch itself off and drop
 * the clip when the clip ends, while a looping play stays on until Stop. The scene audio test also
 * checks that a saved PLAY_BGM_KEY value of 1 keeps a new manager's object inactive.
 */
using UnityEngine;
using Xunit;
using static GameFixture;

/// <summary>Job 30: SoundController and SceneAudioManager.</summary>
[Collection("Game")]
public class SoundTests
{
    [Fact]
    public void SoundControllerPlaysPausesResumesStopsAndSwitchesOffAtTheEnd()
    {
        var go = new GameObject("Sound");
        try
        {
            var sound = go.AddComponent<SoundController>();
            var clip = new AudioClip { length = 1f };
            sound.Play(clip, new Vector3(1, 2, 3), 0.5f, false);
            Assert.True(sound.isPlaying());
            Assert.Equal(new Vector3(1, 2, 3), go.transform.position);
            Assert.Equal(0.5f, go.GetComponent<AudioSource>().volume);
            // The clip is paused fifteen frames in. Ten paused frames must neither stop the clip
            // nor deactivate its object, so the end can come only after resuming.
            Frames(15);
            sound.Pause();
            Frames(10);
            Assert.False(sound.isPlaying());
            Assert.True(go.activeSelf);
            sound.Resume();
            Frames(1);
            Assert.True(sound.isPlaying());
            Assert.True(go.activeSelf);
            // The frames played before the pause and after resuming add up to just past the
            // one-second clip. The controller is then expected to have finished and turned itself
            // and its object off.
            Frames(15);
            Assert.False(go.activeSelf);
            Assert.False(sound.enabled);
            Assert.Null(go.GetComponent<AudioSource>().clip);

            go.SetActive(true);
            sound.Play(clip, Vector3.zero, 1f, true);
            // Forty-five frames run longer than the first play needed to finish, yet a looping
            // play must still be going.
            Frames(45);
            Assert.True(go.activeSelf);
            Assert.True(sound.isPlaying());
            sound.Stop();
            Assert.False(go.activeSelf);
            Assert.False(sound.isPlaying());
        }
        finally
        {
            GameObject.Destroy(go);
            Frames(1);
        }
    }

    [Fact]
    public void SceneAudioSetsItsSourcesRangeTurnsThemOnAndOffAndStaysOffWhenSaved()
    {
        var on = new GameObject("SceneAudio");
        var off = new GameObject("SceneAudioOff");
        try
        {
            var hidden = new GameObject("Hidden");
            hidden.transform.SetParent(on.transform);
            AudioSource first = new GameObject("Source").AddComponent<AudioSource>(), second = hidden.AddComponent<AudioSource>();
            first.transform.SetParent(on.transform);
            // The second source sits on an inactive child, and the loop below shows the manager
            // sets it up too.
            hidden.SetActive(false);
            // A saved 0 lets this manager's object stay active. The 1 saved later makes the second
            // manager switch its object off.
            RalraTo.Util.SetInt(SceneAudioManager.PLAY_BGM_KEY, 0);
            var manager = on.AddComponent<SceneAudioManager>();
            Assert.Same(manager, SceneAudioManager.Instance);
            Assert.True(on.activeSelf);
            manager.SetMaxDistance(30);
            foreach (AudioSource source in new[] { first, second })
            {
                Assert.Equal(30f, source.maxDistance);
                Assert.Equal(1f, source.spatialBlend);
                Assert.True(source.loop);
            }
            manager.SetActive(false);
            Assert.False(first.isActiveAndEnabled);
            manager.SetActive(true);
            Assert.True(first.isActiveAndEnabled);

            RalraTo.Util.SetInt(SceneAudioManager.PLAY_BGM_KEY, 1);
            new GameObject("Source").transform.SetParent(off.transform);
            off.AddComponent<SceneAudioManager>();
            Assert.False(off.activeSelf);
        }
        finally
        {
            PlayerPrefs.DeleteKey(SceneAudioManager.PLAY_BGM_KEY);
            // The static instance is cleared so that no later test finds a destroyed manager.
            SceneAudioManager.Instance = null;
            GameObject.Destroy(on);
            GameObject.Destroy(off);
            Frames(1);
        }
    }
}
