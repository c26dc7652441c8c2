/*
 * Animates a cooldown Image fill from one value down to another over a given number of seconds,
 * measured from the time BeginAnimate was called. The remaining seconds are shown, rounded up, in
 * a child Text. When the fill reaches its target, the Lua callback receives the GameObject and the
 * object is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;

public class SkillCoolDownAnimate : MonoBehaviour
{
    private LuaFunction m_funUpdate;
    private LuaFunction m_funComplete;

    private float m_fCDTime;
    private Image m_imgImg;
    private Text m_textSkillCD;

    private float startTime;
    private float speed;
    private float fromValue;
    private float toValue;
    private float deltaTime;
    private float currentValue;

    private float curShowCDTime;

    private void init()
    {
        gameObject.SetActive(true);
        m_imgImg = gameObject.transform.GetComponent<Image>();
        m_textSkillCD = m_imgImg.transform.GetComponentInChildren<Text>();
    }

    public void BeginAnimate(float from, float to, float cdTime, LuaFunction complete)
    {
        startTime = Time.time;
        // Stops any iTween on this object named after the object.
        iTween.StopByName(gameObject, gameObject.name);

        m_fCDTime = cdTime;
        fromValue = from;
        toValue = to;
        // Fill change per second: from 1 to 0 over 5 seconds gives 0.2.
        speed = (from - to) / cdTime;
        curShowCDTime = 0;
        m_funComplete = complete;
        // Activating the object lets Update run; the Image must be on this same GameObject.
        init();
    }

    void Update()
    {
        deltaTime = Time.time - startTime;
        // Computed from the total elapsed time rather than accumulated per frame, so the value
        // does not drift.
        currentValue = fromValue - deltaTime * speed;
        // The complete callback runs and the object deactivates, but OnUpdate still applies the
        // clamped final value this frame.
        if (currentValue <= toValue)
        {
            currentValue = toValue;
            OnComplete();
        }

        OnUpdate(currentValue);
    }

    void OnUpdate(float value)
    {
        m_imgImg.fillAmount = value;
        if (null != m_textSkillCD)
        {
            // Fill 0.41 of a 5-second cooldown gives 2.05, shown as 3; the text is rewritten only
            // when this number changes.
            float newCDTime = Mathf.Ceil(value * m_fCDTime);
            if (Mathf.Abs(curShowCDTime - newCDTime) > float.Epsilon)
            {
                curShowCDTime = newCDTime;
                m_textSkillCD.text = newCDTime.ToString();
            }
        }
    }

    void OnComplete()
    {
        if (m_funComplete != null)
        {
            m_funComplete.Call(gameObject);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Drops the Lua function references when the component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (m_funUpdate != null)
        {
            m_funUpdate = null;
        }

        if (m_funComplete != null)
        {
            m_funComplete = null;
        }
    }
}
