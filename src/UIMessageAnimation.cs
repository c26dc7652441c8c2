/*
 * Plays a timed message animation on its own transform and child Text, driven by the
 * HUDRoot.Instance.animationDefineList entry chosen by the type passed to SetData. Awake records
 * the transform and its starting world position, and SetData sets the text and starts the clock.
 * Each frame Update applies that entry's scale, colour, offset and rotation curves at the elapsed
 * time. Once the entry's lifetime has passed it stops animating and calls the Lua callback; if a
 * callback is set, that call happens once.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;

public class UIMessageAnimation : MonoBehaviour {

    /// <summary>
    /// Real time since startup, so the animation ignores Time.timeScale.
    /// </summary>
    private float fStartTime;
    private Vector3 vec3InitScale = Vector3.one;
    private Vector3 vec3InitPos = Vector3.zero;

    private Transform tranTarget;
    private Text textInfo;

    private int iType;
    private Vector3 vec3Velocity = Vector3.zero;
    private Vector3 vec3DeltaByVelocity = Vector3.zero;

	private bool bHasInit = false;
	private LuaFunction funcCallback;

	void Awake () {
        tranTarget = this.gameObject.transform;
        textInfo = this.gameObject.GetComponentInChildren<Text>(true);
        // Recorded once in Awake; offsets are applied relative to it, not to the position at
        // SetData.
        vec3InitPos = tranTarget.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (bHasInit) {
			if (CheckIfDead()) {
				if (null != funcCallback) {
					funcCallback.Call();
					bHasInit = false;
				}
			}
			else {
				OnUpdate();
			}
		}
	}

    /// <summary>
    /// type must be a valid index into animationDefineList; the text is dropped if no child Text
    /// exists.
    /// </summary>
    public void SetData (int type, string text) 
    {
        iType = type;
        if (null != textInfo)
        {
            textInfo.text = text;
        }
		bHasInit = true;
        fStartTime = Time.realtimeSinceStartup;
    }

	public void SetFuncCallback (LuaFunction func) {
		this.funcCallback = func;
	}

    public bool CheckIfDead() {
        float currentTime = Time.realtimeSinceStartup;
        // A lifetime of 0 or less means the message never expires.
        if (HUDRoot.Instance.animationDefineList[iType].lifeTime > 0) {
            float timeDelta = currentTime - fStartTime;
            if (timeDelta > HUDRoot.Instance.animationDefineList[iType].lifeTime)
            {
                return true;
            }
        }
        return false;
    }

    public void OnUpdate() 
    {
        float currentTime = Time.realtimeSinceStartup;
        float timeDelta = currentTime - fStartTime;

        if (HUDRoot.Instance.animationDefineList[iType].scale) {
            float curValue = HUDRoot.Instance.animationDefineList[iType].scaleCurve.Evaluate(timeDelta);
            tranTarget.localScale = vec3InitScale * curValue;
        }

        if (HUDRoot.Instance.animationDefineList[iType].changeColor) {
            float curValue = HUDRoot.Instance.animationDefineList[iType].colorCurves.Evaluate(timeDelta);

            if (null != textInfo) {
            // Linear blend from start to end colour by the curve value; e.g. 0.5 gives the
            // midpoint, and values outside 0..1 extrapolate.
            textInfo.color = HUDRoot.Instance.animationDefineList[iType].startColor + 
                (HUDRoot.Instance.animationDefineList[iType].endColor - HUDRoot.Instance.animationDefineList[iType].startColor) * curValue;
                }
        }
        
        if (HUDRoot.Instance.animationDefineList[iType].offset) {
            Vector3 curPos = vec3InitPos;
            // The z of the recorded position is dropped, so the animated position lies on the
            // world z = 0 plane.
            curPos.z = 0;
            curPos += HUDRoot.Instance.animationDefineList[iType].startOffset;
            curPos += new Vector3(HUDRoot.Instance.animationDefineList[iType].offsetX.Evaluate(timeDelta), HUDRoot.Instance.animationDefineList[iType].offsetY.Evaluate(timeDelta), 0);

			tranTarget.position = curPos;
        }

        if (HUDRoot.Instance.animationDefineList[iType].rotate) {
            tranTarget.localEulerAngles = 
                new Vector3(HUDRoot.Instance.animationDefineList[iType].rotateX.Evaluate(timeDelta), 
                    HUDRoot.Instance.animationDefineList[iType].rotateY.Evaluate(timeDelta), 
                    HUDRoot.Instance.animationDefineList[iType].rotateZ.Evaluate(timeDelta));
        }
    }

	void OnDestroy() {
		this.funcCallback = null;
	}

}
