/*
 * Drives one float property of the Renderer's material, named by _strAttrName, through timed keys
 * with a step-and-blend scheme. Update adds Time.deltaTime, advances the key index at most once
 * per frame, and writes the value interpolated between the key before and the key at the index.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimateForShader : MonoBehaviour
{
    [System.Serializable]
    public class AnimateMatValueAction
    {
        public float time;
        public float value;
    };

    int _index = 0;//时间点索引 
    float _curTime = 0;
    Material _Mat;

    public bool _bIsLoopColor = false;
    bool _isRunning = true;
    public List<AnimateMatValueAction> lstTimeKey = new List<AnimateMatValueAction>();
    public string _strAttrName = string.Empty;//属性名称
    void Start()
    {
        _Mat = GetComponent<Renderer>().material;

        if (lstTimeKey.Count == 0)
        {
            _isRunning = false;
        }
    }

    void OnEnable()
    {
        _index = 0;
        _curTime = 0;
        _isRunning = lstTimeKey.Count > 0;
    }

    void Update()
    {
        if (_isRunning)
        {
            _curTime += Time.deltaTime;

            if (_curTime > lstTimeKey[_index].time)
            {
                _index++;

                // Once the last key is passed, _bIsLoopColor rewinds the track. Otherwise the
                // track stops without writing the last key, so the property keeps the last blended
                // value.
                if (_index > lstTimeKey.Count - 1)
                {
                    if (_bIsLoopColor)
                    {
                        _index = 0;
                        _curTime = 0;
                    }
                    else
                    {
                        _isRunning = false;
                    }
                    return;
                }
            }

            if (_index > 0)
            {
                _Mat.SetFloat(_strAttrName, lstTimeKey[_index - 1].value + (lstTimeKey[_index].value - lstTimeKey[_index - 1].value) * ((_curTime - lstTimeKey[_index - 1].time) / (lstTimeKey[_index].time - lstTimeKey[_index - 1].time)));
            }
        }
    }
}
