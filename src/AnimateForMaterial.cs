/*
 * Plays two keyframe tracks on this object's material, a colour track and a texture tiling track,
 * each with its own key index, clock and loop flag. Start takes the Renderer's material, or else a
 * private copy of the UI Image's material, and the shader name decides whether colour goes to
 * "_TintColor" or Material.color. OnEnable rewinds both tracks. Update adds Time.deltaTime to each
 * clock, steps the index past keys whose time has gone, and blends between the previous key and
 * the current one.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimateForMaterial : MonoBehaviour
{
    /// <summary>
    /// A colour key; time is seconds on the track clock, counted from the last rewind or loop.
    /// </summary>
    [System.Serializable]
    public class AnimateMatColorAction
    {
        public float time;
        public Color color;
    };
    [System.Serializable]
    public class AniamteMatTitingAction
    {
        public float time;
        public Vector2 offset;
        public Vector2 scale;
    };
    int _index = 0;//时间点索引
    int _index2 = 0;//图元序列帧动画
    float _curTime = 0;
    float _curTime2 = 0;
    private bool _isParticle;
    private bool _isUIImage;
    private Material _Mat;
    public bool _bIsLoopColor = false;
    public bool _bIsLoopTiting = false;

    public List<AnimateMatColorAction> lstTimeKey = new List<AnimateMatColorAction>();
    public List<AniamteMatTitingAction> lstTimeTitingKey = new List<AniamteMatTitingAction>();

    bool _isRunning = true;
    bool _isRunningTiting = true;

    void Start()
    {
        //找MeshRender
        if (GetComponent<Renderer>())
        {
            _Mat = GetComponent<Renderer>().material;
        }

        //找UIImage
        if (!_Mat && GetComponent<UnityEngine.UI.Image>())
        {
            // The copy is assigned back to the Image so that only this Image is animated;
            // OnDestroy removes it.
            _Mat = new Material(GetComponent<UnityEngine.UI.Image>().material);
            GetComponent<UnityEngine.UI.Image>().material = _Mat;
            _isUIImage = true;
        }
        //Blend or add isParticle
        if (_Mat.shader.name.Contains("Additive") || _Mat.shader.name.Contains("Blend"))
        {
            // _isParticle sends colour to the "_TintColor" property instead of Material.color, in
            // OnDisable and Update alike.
            _isParticle = true;
        }

        if (lstTimeKey.Count == 0)
        {
            _isRunning = false;
        }

        if (lstTimeTitingKey.Count == 0)
        {
            _isRunningTiting = false;
        }

    }

    /// <summary>
    /// The material copy made in Start goes with this object.
    /// </summary>
    void OnDestroy()
    {
        if (_Mat != null)
        {
            Destroy(_Mat);
        }
    }

    void OnEnable()
    {
        _curTime = 0;
        // Both tracks replay from their first key each time the object is re-enabled.
        _isRunning = lstTimeKey.Count > 0;
        _index = 0;

        _index2 = 0;
        _curTime2 = 0;
        _isRunningTiting = lstTimeTitingKey.Count > 0;
    }

    void OnDisable()
    {
        // Objects with colour keys are left at an all-zero, transparent black colour when
        // disabled; tiling values stay as they are.
        if (_Mat != null && lstTimeKey.Count > 0)
        {
            if (_isParticle)
            {
                _Mat.SetColor("_TintColor", new Color(0, 0, 0, 0));

            }
            else
            {
                _Mat.color = new Color(0, 0, 0, 0);
            }
        }
    }

    void Update()
    {
        if (_isRunning)
        {
            _curTime += Time.deltaTime;

            // The index moves at most one key per frame. Key times must rise, because the blend
            // divides by the gap between neighbouring keys.
            if (_curTime > lstTimeKey[_index].time)
            {
                _index++;

                // Past the last key, a loop rewinds index and clock, and a one-shot stops on the
                // last key's exact colour. The return ends Update, so the tiling track skips this
                // frame.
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

                        if (_isParticle)
                        {
                            _Mat.SetColor("_TintColor", lstTimeKey[_index - 1].color);

                        }
                        else
                        {
                            _Mat.color = lstTimeKey[_index - 1].color;
                        }
                    }
                    return;
                }
            }

            // Nothing is written until the clock passes the first key. Example: red at 0 s and
            // blue at 1 s with the clock at 0.5 s give _index 1 and fraction 0.5, the colour
            // halfway between.
            if (_index > 0)
            {
                if (_isParticle)
                {
                    _Mat.SetColor("_TintColor", lstTimeKey[_index - 1].color + (lstTimeKey[_index].color - lstTimeKey[_index - 1].color) * ((_curTime - lstTimeKey[_index - 1].time) / (lstTimeKey[_index].time - lstTimeKey[_index - 1].time)));

                }
                else
                {
                    _Mat.color = lstTimeKey[_index - 1].color + (lstTimeKey[_index].color - lstTimeKey[_index - 1].color) * ((_curTime - lstTimeKey[_index - 1].time) / (lstTimeKey[_index].time - lstTimeKey[_index - 1].time));
                }
            }
        }

        if (_isRunningTiting)
        {
            _curTime2 += Time.deltaTime;

            if (_curTime2 > lstTimeTitingKey[_index2].time)
            {
                _index2++;

                // A finished one-shot tiling track writes nothing more, so the material keeps the
                // last blended scale and offset.
                if (_index2 > lstTimeTitingKey.Count - 1)
                {
                    if (_bIsLoopTiting)
                    {
                        _index2 = 0;
                        _curTime2 = 0;
                    }
                    else
                    {
                        _isRunningTiting = false;
                    }
                    return;
                }
            }

            if (_index2 > 0)
            {
                // The formula runs from the later key backwards, yet the blend is the same. Scale
                // 1 at 0 s and 3 at 2 s, with the clock at 0.5 s, give 3+(1-3)*((0.5-2)/(0-2)) =
                // 1.5, as a forward blend would.
                _Mat.mainTextureScale = lstTimeTitingKey[_index2].scale + (lstTimeTitingKey[_index2 - 1].scale - lstTimeTitingKey[_index2].scale) * ((_curTime2 - lstTimeTitingKey[_index2].time) / (lstTimeTitingKey[_index2 - 1].time - lstTimeTitingKey[_index2].time));
                _Mat.mainTextureOffset = lstTimeTitingKey[_index2].offset + (lstTimeTitingKey[_index2 - 1].offset - lstTimeTitingKey[_index2].offset) * ((_curTime2 - lstTimeTitingKey[_index2].time) / (lstTimeTitingKey[_index2 - 1].time - lstTimeTitingKey[_index2].time));
            }
        }
    }
}
