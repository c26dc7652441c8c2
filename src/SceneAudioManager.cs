/*
 * Registers itself as Instance on Awake, caches every child AudioSource, inactive ones included,
 * and hides its object when the saved background-music setting equals 1.
 */
using UnityEngine;
using System;

public class SceneAudioManager : MonoBehaviour
{

    public const string PLAY_BGM_KEY = "SettingCloseBackGroundMusic";

    public static SceneAudioManager Instance = null;

    void Awake()
    {
        Instance = this;
        _arrItme = this.GetComponentsInChildren<AudioSource>(true);
        this.SetActive(RalraTo.Util.GetInt(SceneAudioManager.PLAY_BGM_KEY) != 1);
    }
    AudioSource[] _arrItme;
    public void SetMaxDistance(int maxDis)
    {
        if (_arrItme != null)
        {
            // Makes each cached source fully 3D and looping, with maxDis as its maximum distance.
            Array.ForEach(_arrItme, it =>
            {
                it.spatialBlend = 1f;
                it.maxDistance = maxDis;
                it.loop = true;
            });
        }
    }

    public void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }
}
