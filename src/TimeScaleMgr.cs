/*
 * Holds a base time scale and applies temporary multipliers to it for a number of real seconds.
 * Setting TimeScale writes Time.timeScale directly. SetTimeScale changes only Time.timeScale,
 * leaving the base alone. onUpdate, which must be called every frame, counts down in unscaled time
 * and restores the base when the countdown ends.
 */
using UnityEngine;

public class TimeScaleMgr 
{
	private float _timeScale = 1f;
	private bool m_bStart;
	private float m_fDuration = 0f;

	public float TimeScale {
		get{ return _timeScale;}
		set{ 
			_timeScale = value; 
			Time.timeScale = _timeScale; 
		}
	}

	public void SetTimeScale(float _value, float duration)
	{
		// A zero or negative duration leaves the time scale unchanged.
		if (duration <= 0f) 
        {
			return;
		}

        float oldTimeScale = TimeScale;
        // Base 1 with factor 0.2 gives 0.2; repeated calls multiply the base rather than the
        // current value and restart the countdown.
        float newTimeScale = oldTimeScale * _value;
        Time.timeScale = newTimeScale;

        //时间缩放倒计时
		m_fDuration = duration;
        m_bStart = true;
	}

	public void onUpdate()
	{
		if (!m_bStart) 
        {
			return;
		}
        
		// Restoring waits for the first call after the countdown reaches zero.
		if (m_fDuration <= 0f) 
        {
			Time.timeScale = TimeScale;
			m_bStart = false;
			return;
		}
        
        // Unscaled time keeps the countdown in real seconds even while time is slowed.
        m_fDuration -= Time.unscaledDeltaTime;
	}
}
