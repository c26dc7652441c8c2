/*
 * Drives short camera moves one frame at a time. createShakeData picks a ShakeBaseData subclass by
 * ShakeType, and onInit records where the shake starts and how fast it runs. The caller then
 * passes a target to onUpdate each frame, which returns false while the shake is idle or running
 * and true once it has finished. Position shakes move the target Transform directly, while
 * ConfigDataShake and TurnBackData tween distance and angle values on an ICameraConfig and call
 * its Calculate. Those two start only once initWithOtherData supplies a config, and resetPosition
 * ends any shake early.
 */
using UnityEngine;
using System.Globalization;

namespace RalraTo.Utility
{
	public abstract class ShakeBaseData {
		/// <summary>
		/// Public so callers can poll for completion; it is cleared when a run starts, and onUpdate
		/// or resetPosition sets it to true.
		/// </summary>
		public bool m_bDone;
		protected float m_fDuration = 1.0f;

		protected ShakeType type;
		protected EasingCurves.EasingFunction easingMethod;
		protected float m_fMagnitude;
		/// <summary>
		/// Gates onUpdate: until a subclass sets it, onUpdate returns false and moves nothing.
		/// </summary>
		protected bool m_bStart;

        public ShakeBaseData(string _magnitude, float _duration, ShakeType _type, EasingCurves.EaseType _method = EasingCurves.EaseType.easeInOutSine) {
			type = _type;
			m_fDuration = _duration;
			// The magnitude arrives as text. float.Parse throws on a non-numeric string and
			// reads a dot as the decimal separator whatever the culture.
			m_fMagnitude = float.Parse(_magnitude, CultureInfo.InvariantCulture);
			// The easing function is looked up once from the shared static EasingCurves.
			// Subclasses call it as easingMethod(0, 1, t) to remap 0–1 progress, and use linear
			// progress if it is null.
			easingMethod = m_easingCurves.GetEasingFunction(_method);

			m_bStart = false;
        }

		public static EasingCurves m_easingCurves = new EasingCurves();
		/// <summary>
		/// Several types share one class, and that class tells them apart later by the stored type.
		/// param_data reaches only ChangeValueToShake, and a type not listed returns null, so
		/// callers must check the result.
		/// </summary>
		public static ShakeBaseData createShakeData(string _magnitude, float _duration, ShakeType _type, EasingCurves.EaseType _method  = EasingCurves.EaseType.easeInOutSine, int param_data = 0)
        {
			switch (_type) {
			case ShakeType.Random:
				return new RandomShake (_magnitude, _duration, _type, _method);
			case ShakeType.ZoomInOut:
				return new BackAndForthShake (_magnitude, _duration, _type, _method);
			case ShakeType.Forward:
				return new BackAndForthShake (_magnitude, _duration, _type, _method);
			case ShakeType.ZoomOutIn:
				return new BackAndForthShake (_magnitude, _duration, _type, _method);
			case ShakeType.Horizontal:
				return new LeftAndRightShake (_magnitude, _duration, _type, _method);
			case ShakeType.Vertical:
				return new LeftAndRightShake (_magnitude, _duration, _type, _method);
			case ShakeType.ZoomIn:
				return new ConfigDataShake (_magnitude, _duration, _type, _method);
			case ShakeType.ZoomOut:
				return new ConfigDataShake (_magnitude, _duration, _type, _method);
			case ShakeType.HorizontalAngle:
				return new ConfigDataShake (_magnitude, _duration, _type, _method);
			case ShakeType.VerticalAngle:
				return new ConfigDataShake (_magnitude, _duration, _type, _method);
			case ShakeType.TurnBack:
				return new TurnBackData (_magnitude, _duration, _type, _method);
			case ShakeType.ChangeValue:
				return new ChangeValueOffsetShake (_magnitude, _duration, _type, _method);
			case ShakeType.ValueTo:
				return new ChangeValueToShake (_magnitude, _duration, _type, _method, param_data);
			default:
				break;
			}
			return null;
		}


 

		public abstract void resetPosition(Transform target);

		public abstract void onInit (Transform follower, Transform looker);

		/// <summary>
		/// Called once per frame; returns false while not started or still running, and true once
		/// the shake has finished.
		/// </summary>
		public abstract bool onUpdate(Transform target);

		public virtual void initWithOtherData(ICameraConfig  configdata){}
	}

    public class RandomShake : ShakeBaseData
    {
		private Vector3 m_vecSrcPosition = Vector3.zero;

        public RandomShake(string _magnitude, float _duration, ShakeType _type, EasingCurves.EaseType _method = EasingCurves.EaseType.easeInOutSine) : 
			base(_magnitude, _duration, _type, _method)
        {
        }

        public override void resetPosition(Transform target)
		{
			target.position = m_vecSrcPosition;
			this.m_bDone = true;
		}

		public override void onInit (Transform follower, Transform looker)
		{
			// The looker's position, not the target's, is the rest point the shake circles and
			// then returns to.
			m_vecSrcPosition = looker.position;
			this.m_bDone = false;
			this.m_bStart = true;
		}

		public override bool onUpdate(Transform target)
		{
			if (m_bStart == false)
				return false;

			if (m_bDone)
				return true;

			// Counts down in scaled frame time; e.g. 0.3 s at 60 fps lasts about 18 frames.
			m_fDuration -= Time.deltaTime;

			// When time runs out, the target goes back to the position the shake started at.
			if (m_fDuration < 0)
            {
				target.position = m_vecSrcPosition;  
				m_bDone = true;
				return true;
			}
			// The offset from the start position is a random point inside a sphere whose radius is
			// the magnitude, picked again every frame.
			target.position = m_vecSrcPosition + (Random.insideUnitSphere * m_fMagnitude);
			return false;
        }
	}



	/// <summary>
	/// 往返/跟随目标shake
	/// </summary>
	public class BackAndForthShake : ShakeBaseData
	{
		private float m_fAmountDelta;

		private float m_fFactor;

		private Vector3 m_vecFromPos;

		private Vector3 m_vecToPos;

		private bool m_bBack;

		private Transform follower;

		private Vector3 m_vecSrc;

		

		public BackAndForthShake(string _magnitude, float _duration, ShakeType _type, EasingCurves.EaseType _method = EasingCurves.EaseType.easeInOutSine) : 
			base(_magnitude, _duration, _type, _method)
        {
            
        }

        public override void resetPosition(Transform target)
		{
			target.position = m_vecSrc;
			this.m_bDone = true;
		}

		public override void onInit (Transform follower, Transform looker)
		{
			m_bDone = false;


			// Halving gives each leg half the time, so out and back together take the full
			// duration; e.g. 1.0 s becomes 0.5 s per leg.
			m_fDuration /= 2;

			// Progress rate per second: 0.5 s gives 2, so the factor reaches 1 after half a
			// second. A zero or negative duration uses 1000 and finishes within a frame or two.
			m_fAmountDelta = Mathf.Abs(m_fDuration > 0 ? 1f / m_fDuration : 1000);

			this.follower = follower;
			m_vecFromPos = looker.position;
			m_vecSrc = m_vecFromPos;

					
			this.m_fFactor = 0;
			this.m_bBack = false;
            // Forward moves along world -Z whatever the camera faces. ZoomInOut moves the
            // magnitude toward the follower, and ZoomOutIn moves the same distance away from it.
            if (type == ShakeType.Forward)
            {
                m_vecToPos = m_vecFromPos + m_fMagnitude * Vector3.back;
            }
            else if(type==ShakeType.ZoomInOut)
            {
                Vector3 dir=(follower.position-looker.position).normalized;                
                m_vecToPos = m_vecFromPos + m_fMagnitude * dir;
            }
            else if(type==ShakeType.ZoomOutIn)
            {
                Vector3 dir = (follower.position - looker.position).normalized;
                dir = -dir;
                m_vecToPos = m_vecFromPos + m_fMagnitude * dir;
            }

			m_bStart = true;
		}
		
		public override bool onUpdate(Transform target)
		{
            if (m_bStart==false)
				return false;
			
			if (m_bDone)
				return true;
			
			// The factor can overshoot 1 in one frame. Clamping keeps the interpolation on the
			// segment, while the raw value still signals the end of a leg.
			m_fFactor += m_fAmountDelta * Time.deltaTime;
			float fpro = Mathf.Clamp01(m_fFactor);
			if(easingMethod!=null)
				fpro = easingMethod(0, 1, fpro);

			target.position = m_vecFromPos * (1f - fpro) + m_vecToPos * fpro;

			// After the first leg the endpoints swap and the factor restarts, so the second leg
			// retraces the path. After the second leg the target snaps to m_vecToPos, which by
			// then is the start point.
			if(m_fFactor > 1)
			{
				if (m_bBack == false)
				{
					//调转目标值
					Vector3 vectemp = m_vecFromPos;
					m_vecFromPos = m_vecToPos;
					m_vecToPos = vectemp;

					m_fFactor = 0;
					m_bBack = true;
				}
				else
				{
					target.position = m_vecToPos;
					m_bDone = true;
					return true;
				}
			}
			return false;
        }

	}

	/// <summary>
	/// 左右震动
	/// </summary>
	public class LeftAndRightShake : ShakeBaseData
	{
		private Vector3 m_vecFromPos;
		private float m_fFactor;
		private float m_fAmountDelta;

		private Vector3 m_vecSrc;

		private Vector3 m_vecPos1;
		private Vector3 m_vecPos2;
		private Vector3 m_vecPos3;

		//记录运行阶段
		private int m_irunTag;
		

		public LeftAndRightShake(string _magnitude, float _duration, ShakeType _type, EasingCurves.EaseType _method = EasingCurves.EaseType.easeInOutSine) : base(_magnitude, _duration, _type, _method)
        {
			
        }

        public override void resetPosition(Transform target)
		{
			target.position = m_vecSrc;
			this.m_bDone = true;
		}
		
		public override void onInit (Transform follower, Transform looker)
		{
			m_bDone = false;

			
			// The whole out-across-back pattern runs on one 0–1 factor, so with the halved
			// duration it ends in half the given time; e.g. 1.0 s gives a rate of 2 and completion
			// after 0.5 s.
			m_fDuration /= 2;

			m_fAmountDelta = Mathf.Abs(m_fDuration > 0 ? 1f / m_fDuration : 1000);

			m_vecFromPos = looker.position;
			m_vecSrc = m_vecFromPos;

			m_fFactor = 0;
			m_irunTag = 0;
            //按类型设置3个点
            if (type==ShakeType.Horizontal)
            {
				// Pos1 and Pos2 lie the magnitude to either side along the looker's right or up
				// axis, and Pos3 is the start.
				m_vecPos1 = m_vecFromPos + m_fMagnitude * looker.right;
				m_vecPos2 = m_vecFromPos + m_fMagnitude * (-looker.right);
				m_vecPos3 = m_vecFromPos;

				m_irunTag = 0;

            }
            else if(type==ShakeType.Vertical)
            {
				m_vecPos1 = m_vecFromPos + m_fMagnitude * looker.up;
				m_vecPos2 = m_vecFromPos + m_fMagnitude * (-looker.up);

				m_vecPos3 = m_vecFromPos;
				m_irunTag = 0;

            }
			
	

			m_bStart = true;
		}
		
		public override bool onUpdate(Transform target)
		{
			if (m_bStart == false)
				return false;

			if (m_bDone)
				return true;
		
			m_fFactor += m_fAmountDelta * Time.deltaTime;
			float fpro = Mathf.Clamp01(m_fFactor);
			if(easingMethod!=null)
				fpro = easingMethod(0, 1, fpro);

			// Eased progress spans the whole run, not each phase, so each phase starts where the
			// previous one reached. With linear easing the target is 25% of the way to Pos1 at
			// factor 0.25, then 75% of the way from there to Pos2 at 0.75.
			if(0<=m_fFactor && m_fFactor<=0.25f)
			{
            	target.position = m_vecFromPos * (1f - fpro) + m_vecPos1 * fpro;
			}
			else if(0.25f<m_fFactor && m_fFactor<=0.75f)
			{
				if(m_irunTag==0)
				{
					m_irunTag = 1;
					m_vecFromPos = target.position;
				}
				target.position = m_vecFromPos * (1f - fpro) + m_vecPos2 * fpro;
				
			}
			else if(0.75f<m_fFactor && m_fFactor<1f)
			{
				if(m_irunTag==1)
				{
					m_irunTag = 2;

					m_vecFromPos = target.position;
				}
				target.position = m_vecFromPos * (1f - fpro) + m_vecPos3 * fpro;
				
			}
			else if(m_fFactor > 1)
			{
				//播放结束
				target.position = m_vecSrc;

				m_irunTag = 0;
				
				m_bDone = true;
				return true;
				
			}

			
			// A factor of exactly 1 matches no branch and ends up here; the next frame pushes it
			// past 1 and finishes the shake.
			return false;
        }

	}

	/// <summary>
	/// 单个相机参数（距离/水平角/垂直角）的更改
	/// </summary>
	public class ConfigDataShake : ShakeBaseData
	{
		private float m_fAmountDelta;

		private float m_fFactor;

		private float m_fFromValue ;
		private float m_fToValue ;

		ICameraConfig _cameraConfig;

		public ConfigDataShake(string _magnitude, float _duration, ShakeType _type, EasingCurves.EaseType _method = EasingCurves.EaseType.easeInOutSine) : 
			base(_magnitude, _duration, _type, _method)
        {
            
        }

		/// <summary>
		/// Advances progress and writes one interpolated value into the config, chosen by type.
		/// Once the factor passes 1 it writes the exact end value and marks the shake done.
		/// </summary>
		void _updateValue()
		{					
			m_fFactor += m_fAmountDelta * Time.deltaTime;
			float fpro = Mathf.Clamp01(m_fFactor);
			if(easingMethod!=null)
				fpro = easingMethod(0, 1, fpro);
			
			if(type == ShakeType.HorizontalAngle)
			{
				_cameraConfig.CurrentHorizontalAngle = m_fFromValue * (1f - fpro) + m_fToValue * fpro;;
			}
			else if(type == ShakeType.VerticalAngle)
			{
				_cameraConfig.CurrentVerticalAngle = m_fFromValue * (1f - fpro) + m_fToValue * fpro;;
			}
			else if(type == ShakeType.ZoomIn || type == ShakeType.ZoomOut)
			{
				_cameraConfig.CurrentCameraDistance = m_fFromValue * (1f - fpro) + m_fToValue * fpro;
			}

			if(m_fFactor > 1)
			{
				//播放结束
				if(type == ShakeType.HorizontalAngle)
				{
					_cameraConfig.CurrentHorizontalAngle = m_fToValue;
				}
				else if(type == ShakeType.VerticalAngle)
				{
					_cameraConfig.CurrentVerticalAngle = m_fToValue;
				}
				else if(type == ShakeType.ZoomIn || type == ShakeType.ZoomOut)
				{
					_cameraConfig.CurrentCameraDistance = m_fToValue;
				}

				m_bDone = true;
			}
		}

		public override void onInit (Transform follower, Transform looker)
		{
			
			// Unlike the position shakes, the duration is not halved: 2 s gives a rate of 0.5 for
			// a single pass. This does not start the shake; initWithOtherData does.
			m_fAmountDelta = Mathf.Abs(m_fDuration > 0 ? 1f / m_fDuration : 1000);
			
			m_fFactor = 0;

		}

		public override void initWithOtherData(ICameraConfig  configdata)
		{
			_cameraConfig = configdata;

			//计算出来具体的值
			if (type == ShakeType.VerticalAngle)
			{
				m_fFromValue = _cameraConfig.CurrentVerticalAngle;
				m_fToValue = m_fMagnitude;
			}
			else if(type == ShakeType.HorizontalAngle)
			{
				m_fFromValue = _cameraConfig.CurrentHorizontalAngle;
				m_fToValue = m_fMagnitude;
			}
			else if(type == ShakeType.ZoomIn)
			{
				m_fFromValue = _cameraConfig.CurrentCameraDistance;
				m_fToValue = m_fFromValue - m_fMagnitude;
			}
			else if(type == ShakeType.ZoomOut)
			{
				m_fFromValue = _cameraConfig.CurrentCameraDistance;
				m_fToValue = m_fFromValue + m_fMagnitude;
			}


			m_bDone = false;
			m_bStart = true;
		}
		
		public override bool onUpdate(Transform target)
		{
			
			if (m_bStart == false)
				return false;
			
			if (m_bDone)
				return true;
			
			// The frame that finishes still returns false, and the next call returns true through
			// m_bDone. Calculate runs after every write, including the final snap.
			_updateValue();
			_cameraConfig.Calculate();			

			return false;
        }

	

		public override void resetPosition(Transform target)
		{
			// Leaves the config values wherever the tween stopped and only flags completion.
			m_bDone = true;
		}

	}


	/// <summary>
	/// 攻击目标后再调回之前mark点处，需记录mark点
	/// </summary>
	public class TurnBackData : ShakeBaseData
	{
		private float m_fAmountDelta;

		private float m_fFactor;

		private float[] m_arrayFromValue ;
		private float[] m_arrayToValue ;

		ICameraConfig _cameraConfig;

		public TurnBackData(string _magnitude, float _duration, ShakeType _type, EasingCurves.EaseType _method = EasingCurves.EaseType.easeInOutSine) : 
			base(_magnitude, _duration, _type, _method)
        {
			// In both arrays, index 0 is distance, 1 is horizontal angle and 2 is vertical angle.
			m_arrayFromValue = new float[3];
			m_arrayToValue = new float[3];
        }

		/// <summary>
		/// All three values share one eased progress, so they arrive together.
		/// </summary>
		void _updateValue()
		{					
			m_fFactor += m_fAmountDelta * Time.deltaTime;
			float fpro = Mathf.Clamp01(m_fFactor);
			if(easingMethod!=null)
				fpro = easingMethod(0, 1, fpro);

			_cameraConfig.CurrentCameraDistance = m_arrayFromValue[0] * (1f - fpro) + m_arrayToValue[0] * fpro;
			_cameraConfig.CurrentHorizontalAngle = m_arrayFromValue[1] * (1f - fpro) + m_arrayToValue[1] * fpro;;
			_cameraConfig.CurrentVerticalAngle = m_arrayFromValue[2] * (1f - fpro) + m_arrayToValue[2] * fpro;;


			if(m_fFactor > 1)
			{
				//播放结束

				_cameraConfig.CurrentCameraDistance = m_arrayToValue[0];
				_cameraConfig.CurrentHorizontalAngle = m_arrayToValue[1];
				_cameraConfig.CurrentVerticalAngle = m_arrayToValue[2];

				m_bDone = true;
			}
		}

		public override void onInit (Transform follower, Transform looker)
		{
			
			// The full duration is used, not halved; e.g. 0.5 s gives a rate of 2.
			m_fAmountDelta = Mathf.Abs(m_fDuration > 0 ? 1f / m_fDuration : 1000);
			
			m_fFactor = 0;
			
		}

		public override void initWithOtherData(ICameraConfig  configdata)
		{
			_cameraConfig = configdata;

			//记录当前相机参数到FromValue
			m_arrayFromValue[0] = _cameraConfig.CurrentCameraDistance;
			m_arrayFromValue[1] = _cameraConfig.CurrentHorizontalAngle;
			m_arrayFromValue[2] = _cameraConfig.CurrentVerticalAngle;

			// Target values come from backup fields only a CameraController has. With any other
			// config an error is logged and the shake never starts, so onUpdate keeps returning
			// false.
			CameraController cc = configdata as CameraController;
			if(cc!=null)
			{
				//记录相机初始参数到ToValue
				m_arrayToValue[0] = cc.backupDistance;
				m_arrayToValue[1] = cc.backupHorizontalAngle;
				m_arrayToValue[2] = cc.backupVerticalAngle;

				m_bDone = false;
				m_bStart = true;
			}
			else
			{
				Debug.LogError("error~~~");
			}
		}
		
		public override bool onUpdate(Transform target)
		{
			
			if (m_bStart == false)
				return false;
			
			if (m_bDone)
				return true;
			
			_updateValue();
			_cameraConfig.Calculate();			

			return false;
        }

		public override void resetPosition(Transform target)
		{
			// Skips the tween: snaps to the backup values, recalculates, then has the controller
			// reset its backup.
			_cameraConfig.CurrentCameraDistance = m_arrayToValue[0];
			_cameraConfig.CurrentHorizontalAngle = m_arrayToValue[1];
			_cameraConfig.CurrentVerticalAngle = m_arrayToValue[2];
			_cameraConfig.Calculate();
			CameraController cc = _cameraConfig as CameraController;
			if(cc!=null)
			{
				//重置相机备份参数
				cc.resetBackupCameraConfig();
			}

			m_bDone = true;
		}
	}
}
