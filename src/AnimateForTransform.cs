/*
 * Animates this object's local scale, Euler rotation and local position from three independent key
 * lists, each with its own index, clock, loop flag and running flag. OnEnable rewinds all three,
 * and Start caches the transform that Update writes to. Each frame, Update advances a track's
 * clock by Time.deltaTime, steps its index past a key whose time has gone, and blends linearly
 * between the previous and current keys.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimateForTransform : MonoBehaviour
{
    /// <summary>
    /// One key. vec is a scale, Euler angles in degrees or a local position, depending on the list
    /// it sits in; time is seconds from the track start.
    /// </summary>
    [System.Serializable]
    public class AnimateTransformAttrAction
    {
        public float time;
        public Vector3 vec;
    };

    int _index = 0;//缩放索引
    int _index2 = 0;//旋转索引
    int _index3 = 0;//位移索引 

    float _curTime = 0;
    float _curTime2 = 0;
    float _curTime3 = 0;

    public bool _bIsLoopScale = false;
    public bool _bIsLoopRot = false;
    public bool _bIsLoopTranslation = false;

    Transform _trMy;

    public List<AnimateTransformAttrAction> lstTimeScale = new List<AnimateTransformAttrAction>();
    public List<AnimateTransformAttrAction> lstTimeRot = new List<AnimateTransformAttrAction>();
    public List<AnimateTransformAttrAction> lstTimeTranslate = new List<AnimateTransformAttrAction>();

    bool _isRunningScale = true;
    bool _isRunningRot = true;
    bool _isRunningTranslation = true;

    void Start()
    {
        _trMy = transform;

        _isRunningScale = lstTimeScale.Count > 0;
        _isRunningRot = lstTimeRot.Count > 0;
        _isRunningTranslation = lstTimeTranslate.Count > 0;

    }

    void OnEnable()
    {
        _index = 0;
        _index2 = 0;
        _index3 = 0;

        _curTime = 0;
        _curTime2 = 0;
        _curTime3 = 0;
        _isRunningScale = lstTimeScale.Count > 0;
        _isRunningRot = lstTimeRot.Count > 0;
        _isRunningTranslation = lstTimeTranslate.Count > 0;
    }

    void Update()
    {
        // Scale
        if (_isRunningScale)
        {
            _curTime += Time.deltaTime;

            // Key times must rise, as the divisor below is the gap between neighbouring keys. The
            // index moves at most one key per frame.
            if (_curTime > lstTimeScale[_index].time)
            {
                _index++;

                // After the last key, a loop rewinds index and clock. The return leaves Update, so
                // the rotation and position tracks skip this frame.
                if (_index > lstTimeScale.Count - 1)
                {
                    if (_bIsLoopScale)
                    {
                        _index = 0;
                        _curTime = 0;
                    }
                    else
                    {
                        _isRunningScale = false;
                        _trMy.localScale = lstTimeScale[_index - 1].vec;
                    }
                    return;
                }
            }
            // Example: scale keys (1,1,1) at 0 s and (2,2,2) at 0.5 s, with the clock at 0.25 s,
            // give fraction 0.5 and scale (1.5,1.5,1.5).
            if (_index > 0)
            {
                _trMy.localScale = lstTimeScale[_index - 1].vec + (lstTimeScale[_index].vec - lstTimeScale[_index - 1].vec) * ((_curTime - lstTimeScale[_index - 1].time) / (lstTimeScale[_index].time - lstTimeScale[_index - 1].time));
            }
        }

        // Rotation
        if (_isRunningRot)
        {
            _curTime2 += Time.deltaTime;

            if (_curTime2 > lstTimeRot[_index2].time)
            {
                _index2++;

                // Its return skips the position track for this frame.
                if (_index2 > lstTimeRot.Count - 1)
                {
                    if (_bIsLoopRot)
                    {
                        _index2 = 0;
                        _curTime2 = 0;
                    }
                    else
                    {
                        _isRunningRot = false;
                        _trMy.localEulerAngles = lstTimeRot[_index2 - 1].vec;
                    }
                    return;
                }
            }

            if (_index2 > 0)
            {
                // Angles blend per component with no wrap, so going from 350 to 10 degrees the
                // value passes through 180 rather than taking the short way across 0.
                _trMy.localEulerAngles = lstTimeRot[_index2 - 1].vec + (lstTimeRot[_index2].vec - lstTimeRot[_index2 - 1].vec) * ((_curTime2 - lstTimeRot[_index2 - 1].time) / (lstTimeRot[_index2].time - lstTimeRot[_index2 - 1].time));
            }
        }
        // Postion
        if (_isRunningTranslation)
        {
            _curTime3 += Time.deltaTime;

            if (_curTime3 > lstTimeTranslate[_index3].time)
            {
                _index3++;

                if (_index3 > lstTimeTranslate.Count - 1)
                {
                    if (_bIsLoopTranslation)
                    {
                        _index3 = 0;
                        _curTime3 = 0;
                    }
                    else
                    {
                        _isRunningTranslation = false;
                        // A finished one-shot track snaps to its last key.
                        _trMy.localPosition = lstTimeTranslate[_index3 - 1].vec;
                    }
                    return;
                }
            }

            if (_index3 > 0)
            {
                _trMy.localPosition = lstTimeTranslate[_index3 - 1].vec + (lstTimeTranslate[_index3].vec - lstTimeTranslate[_index3 - 1].vec) * ((_curTime3 - lstTimeTranslate[_index3 - 1].time) / (lstTimeTranslate[_index3].time - lstTimeTranslate[_index3 - 1].time));
            }
        }
    }
}
