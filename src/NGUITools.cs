/*
 * Holds a scene-wide HUD root component and the serializable settings type for floating text
 * animations. HUDRoot registers itself in a static field when it awakens and keeps a list of HUD
 * text objects, filled by other code, that ClearHudText destroys together; HUDTextAnimationDefine
 * is plain data whose flags switch scale, offset, rotation and colour tracks on, each driven by
 * its start values and curves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/HUD Root")]
public class HUDRoot:MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until some HUDRoot has awakened, and the last one to awaken
    /// replaces any earlier one.
    /// </summary>
    public static HUDRoot Instance;
    public List<HUDTextAnimationDefine> animationDefineList;
    /// <summary>
    /// Filled from outside this class; ClearHudText is the only code here that empties it.
    /// </summary>
    public List<GameObject> m_listHudText = new List<GameObject>();
    void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Destroys every listed object, then empties the list so no destroyed reference stays behind;
    /// Unity's Destroy takes effect after the current update, so the objects may still exist until
    /// then.
    /// </summary>
    public void ClearHudText()
    {
        foreach (var go in m_listHudText)
        {
            GameObject.Destroy(go);
        }
        m_listHudText.Clear();
    }
}

/// <summary>
/// Serializable so Unity can show and save a list of these inside HUDRoot in the Inspector.
/// </summary>
[Serializable]
public class HUDTextAnimationDefine
{
    public string description = "飄字运动曲线定义";
    public Font font;
    public bool scale;                                          //开启缩放
    public Vector3 startScale = Vector3.one;                    //初始缩放; 默认Vector3(1, 1, 1)
    /// <summary>
    /// Each default curve runs in a straight line from value 0 at time 0 to value 1 at time 1, so
    /// sampling at 0.5 gives 0.5.
    /// </summary>
    public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));      //缩放变化曲线; 默认为匀速线性
        public bool followTarget;                                               //飄字跟随目标角色
    
    public bool offset;                                                     //开启偏移
    public Vector3 startOffset = Vector3.zero;                              //初始偏移; 默认Vector3(0, 0, 0)
    public AnimationCurve offsetX = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));         //飄字动画偏移X变化曲线; 默认为匀速线性
    public AnimationCurve offsetY = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));         //飄字动画偏移Y变化曲线; 默认为匀速线性
    
    public bool rotate;                                                     //开启旋转
    public Vector3 startAngle = Vector3.zero;                               //初始角度; 默认Vector3(0, 0, 0)
    public AnimationCurve rotateX = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));          //飄字动画旋转X变化曲线; 默认为匀速线性
    public AnimationCurve rotateY = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));          //飄字动画旋转Y变化曲线; 默认为匀速线性
    public AnimationCurve rotateZ = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));          //飄字动画旋转Z变化曲线; 默认为匀速线性
    
    public bool changeColor;                                                //开启渐变颜色
    public Color startColor = Color.white;                                  //初始颜色; 默认为不透明白色
    public AnimationCurve colorCurves = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));      //颜色变化曲线; 渐变曲线要使用AnimationCurve中的Alpha变量控制颜色透明度
    public Color endColor = Color.white;                                    //终止颜色; 默认为不透明白色

    public bool useVelocityType;

    public Vector2 startVelocity;
    public float gravity = -10f;
    public bool useRandomStartVelocity;
    public Vector2 minVelocity;
    public Vector2 maxVelocity;

    /// <summary>
    /// No default is given, so lifeTime is 0 unless set in the Inspector or by code.
    /// </summary>
    public float lifeTime;
}
