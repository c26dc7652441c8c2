/*
 * Places a camera on a sphere around a bound target, using a distance and two angles, and aims it
 * at the target plus an offset. It also plays shakes, either chosen from a table or built from
 * message data. OnMessageExt handles the messages that bind the target, change the sphere
 * settings, start shakes, register a Lua completion callback and turn eased following on or off.
 * Each EntityUpdate runs the active shake first and recomputes the follow position only when no
 * shake is running. Init must run first, because both paths write through the cached transform.
 */
using UnityEngine;
using RalraTo.Utility;
using LuaInterface;
using System.Globalization;
namespace RalraTo
{
	/************************功能相关说明*****************************
	 * 
	 * Y:up      Z:forward    X:right
     * 相机摄像功能相关，震动，跟随，偏移，
     * 
     * ***********************************************************/

    public class CgCameraController : MonoEntity, ICameraConfig
    {

		/// <summary>
		/// Radius of the sphere, in world units, between the follow target and the camera.
		/// </summary>
		[SerializeField]
		private float m_fCurrentCameraDistance = 10.0f;

		/// <summary>
		/// Elevation in degrees above the target's horizontal plane; at 90 the camera would sit
		/// straight above the target.
		/// </summary>
		[SerializeField]
		private float m_fCurrentVerticalAngle = 52.0f;

		/// <summary>
		/// Angle in degrees within the XZ plane, measured from +X toward +Z, that picks the
		/// camera's side around the target.
		/// </summary>
		[SerializeField]
		private float m_fCurrentHorizontalAngle = 145.0f;

		/// <summary>
		/// Added to the target position only for the LookAt point, never to the camera position.
		/// </summary>
		[SerializeField]
		private Vector3 m_vecOffset = Vector3.zero;
	
		public float CurrentCameraDistance
		{
			set {m_fCurrentCameraDistance = value;}
			get {return  m_fCurrentCameraDistance;}
		}
		
		public float CurrentVerticalAngle
		{
			set {m_fCurrentVerticalAngle = value;}
			get {return  m_fCurrentVerticalAngle;}
		}
		
		public float CurrentHorizontalAngle
		{
			set {m_fCurrentHorizontalAngle = value;}
			get {return  m_fCurrentHorizontalAngle;}
		}

		public Vector3 CenterOffset
        {
			set {m_vecOffset = value;}
			get {return  m_vecOffset;}
		}

		/// <summary>
		/// Set and cleared together with _trFollowTarget by the bind message; following runs only
		/// when both allow it.
		/// </summary>
		bool _bindObject = false;
		private float _distcHorizontal;
		private float _distcVertical;
		/// <summary>
		/// Camera offset from the target, rebuilt by Calculate from the distance and both angles.
		/// </summary>
		private Vector3 curRelativePos;
		Transform _trFollowTarget = null;
		/// <summary>
		/// Cached in Init and null before that.
		/// </summary>
		Transform _mTrans;

		//-------------------------------Easing Curve----------------
		public EasingCurves m_easingCurves = new EasingCurves();
		/// <summary>
		/// Turned into easingMethod only while easingMethod is still null, so changing it after the
		/// first lookup has no effect.
		/// </summary>
		public EasingCurves.EaseType _method = EasingCurves.EaseType.linear;
		
		/// <summary>
		/// Starts an eased move from frompos to topos. The step per second is 1/_duration, or 1000
		/// when the duration is zero or negative; with 0.2 the step is 5, so the move ends after
		/// 0.2 seconds.
		/// </summary>
		private void readyData(Vector3 frompos,Vector3 topos)
		{
			if(easingMethod == null)
			{
				easingMethod = m_easingCurves.GetEasingFunction(_method);
			}
			
			_amountDelta = Mathf.Abs((_duration > 0f )?(1.0f / _duration):1000.0f);
			
			_flactor = 0.0f;
			
			_srcPos = frompos;
			_toPos = topos;

			_start = true;
		}

		bool useDelay = false;
		float _duration = 0.2f;
		float _amountDelta = 1.0f;
		float _flactor;
		protected EasingCurves.EasingFunction easingMethod;
		bool _start = false;
		Vector3 _srcPos;
		Vector3 _toPos;
		
		/// <summary>
		/// Moves the ease forward by one frame, blending source and destination by the eased
		/// factor, and snaps exactly onto the destination once the raw factor passes 1.
		/// </summary>
		void updatePosition()
		{
			if(!_start)
			{
				return;
			}
			
			_flactor += _amountDelta * Time.deltaTime;
			
			// Clamping keeps the blend within 0..1 on a long frame where the raw factor
			// overshoots.
			float _flactorTmp = Mathf.Clamp01(_flactor);
			
			_flactorTmp = easingMethod(0,1,_flactorTmp);
			
			
			_mTrans.position = ((_srcPos * (1.0f - _flactorTmp)) + (_toPos * _flactorTmp));
			
			if (_flactor > 1.0f)
			{
				_mTrans.position = _toPos;
				
				_start = false;
			}
		}
		
		
		/// <summary>
		/// 改变相机参数设置后最好重新计算一下，好了方便坐正对应的相机姿态
		/// </summary>
		public void Calculate()
		{
            // Splits the distance into horizontal and vertical parts by elevation, then splits the
            // horizontal part into X and Z by the side angle; the defaults 10, 52 and 145 give
            // about (-5.04, 7.88, 3.53).
            _distcHorizontal = m_fCurrentCameraDistance * Mathf.Cos(Mathf.Deg2Rad * m_fCurrentVerticalAngle);

            _distcVertical = m_fCurrentCameraDistance * Mathf.Sin(Mathf.Deg2Rad * m_fCurrentVerticalAngle);

            curRelativePos = new Vector3(
                                _distcHorizontal * Mathf.Cos(Mathf.Deg2Rad * m_fCurrentHorizontalAngle),
                                _distcVertical,
                                _distcHorizontal * Mathf.Sin(Mathf.Deg2Rad * m_fCurrentHorizontalAngle));
			// With delay on, this runs every frame through _updateBind and restarts the ease from
			// the current position each time, so the camera closes part of the gap toward the
			// newest target on each frame instead of making one fixed move.
			if(useDelay)
			{
				readyData(_mTrans.position,_trFollowTarget.position+curRelativePos);
				updatePosition();
			}
			else
			{
				_mTrans.position = _trFollowTarget.position + curRelativePos;
			}
			// Aiming comes after positioning so the look direction uses this frame's camera
			// position; both branches read _trFollowTarget, so a target must be bound.
			_mTrans.LookAt(_trFollowTarget.position + m_vecOffset);
		}



		void _updateBind()
		{
			if(_bindObject && _trFollowTarget != null)
			{
				Calculate();
			}
		}



		//震动系统
		ShakeBaseData curShakeData = null;

		private LuaFunction _luaShakeOverCallback = null;

		/// <summary>
		/// Looks up a preset by index in CameraShakeData's list; an index outside the list is
		/// ignored.
		/// </summary>
		public void Shake(int dataIndex)
		{
			if(dataIndex < 0 ||dataIndex >=CameraShakeData.m_lstShakeData.Count)
			{
				return;
			}

			CameraShakeData tmpData = CameraShakeData.m_lstShakeData[dataIndex];;

			StartShake(tmpData.magintude,tmpData.duration,(ShakeType)(tmpData.type),(EasingCurves.EaseType)(tmpData.method));
		}

		/// <summary>
		/// A new shake replaces any running one at once, and the replaced shake never reaches the
		/// completion path that calls the Lua callback.
		/// </summary>
		public void StartShake(string _magnitude,float _duration,ShakeType _type,EasingCurves.EaseType _method= EasingCurves.EaseType.easeInOutSine,int params_data = 0)
		{
			//为了把影响的属性正确复位
			if(curShakeData != null)
			{
				curShakeData.resetPosition(base.transform); // 复位
			}
			
			curShakeData = ShakeBaseData.createShakeData(_magnitude,_duration,_type,_method,params_data);

			curShakeData.onInit( _trFollowTarget,transform); // 初始化数据赋值
			curShakeData.initWithOtherData(this); // 初始化就把覆盖关系弄好
		}


		/// <summary>
		/// Stores all four values and repositions at once; the vertical and horizontal arguments
		/// become the elevation and the side angle.
		/// </summary>
		public void SetCameraConfig(float distance,float vertical , float horizontal , Vector3 offset)
		{
			m_fCurrentCameraDistance = distance;
			
			m_fCurrentHorizontalAngle = horizontal;
			
			m_fCurrentVerticalAngle = vertical;
			
			m_vecOffset = offset;

			Calculate();
		}

		
		/// <summary>
		/// Returns true while a shake is still running, which makes EntityUpdate skip following for
		/// that frame. On the last frame it restores the transform, clears the shake, calls the Lua
		/// callback and returns false, so following resumes in the same frame.
		/// </summary>
		bool _updateShake()
		{
			if(curShakeData != null && _mTrans != null)
			{
				bool result = curShakeData.onUpdate(_mTrans);
				if(result)
				{
					curShakeData.resetPosition(_mTrans); // 结束震动得还原即死
					curShakeData=null;
					if(_luaShakeOverCallback != null)
					{
					    _luaShakeOverCallback.Call();
					}
					
                    return false;
				}
				return true;
			}
            return false;
		}
		



		/// <summary>
		/// Caches the transform that the shake and follow paths write to.
		/// </summary>
		public override void Init()
		{
			_mTrans = this.transform;
		}

		protected override void EntityUpdate()
		{
			if(!_updateShake())
			{
				_updateBind();
			}
		}

		public override void OnMessageExt (Message message)
		{
			switch(message.Name)
			{
				//所有的震动通过数据表控制
				case EntityMessageName.CG_CAMERA_SHAKE_BY_ID:
				
				// Takes the preset index either as a boxed int or as a numeric string; a string
				// that fails to parse is ignored.
				if(message.Body is int)
				{
					int _shakeId = int.Parse(message.Body.ToString());

					Shake(_shakeId);
				}
				else if(message.Body is string)
				{
					int _shakeId = -1;
					if(int.TryParse(message.Body.ToString(),out _shakeId))
					{
						Shake(_shakeId);
					}
				}
					break;
				//跟随，偏移相关.
				case EntityMessageName.CG_CAMERA_BIND:
				{
					// A null or non-GameObject body unbinds, and the camera stays where it is.
					GameObject _go = message.Body as GameObject;
					if(_go==null)
					{
						_bindObject = false;
						_trFollowTarget = null;
					}
					else
					{
						_bindObject = true;
						
						 _trFollowTarget = _go.transform;
						
						/***************************
						 * 
						 * 首先根据绑定的数据返回相机属性！
						 * */
						string type = message.Type;
						// Type holds 'distance|vertical|horizontal|offsetY', or six fields that
						// end in an x|y|z look offset; '10|52|145|1.5' looks at a point 1.5 above
						// the target. With fewer than four fields the target is bound and the old
						// settings are kept.
						string [] args = type.Split(new char[]{'|'});

                        if (args != null && args.Length >= 4)
                        {
                            float _distance = float.Parse(args[0], CultureInfo.InvariantCulture)//相机距离
                            ,_vertical = float.Parse(args[1], CultureInfo.InvariantCulture)//相机俯视角度
                            ,_horizonal = float.Parse(args[2], CultureInfo.InvariantCulture); //相机的水平角度
                            Vector3 _offset = Vector3.zero;//<相机朝向跟随物体的偏移
                            if (args.Length > 4)
                            {
                                _offset.x = float.Parse(args[3], CultureInfo.InvariantCulture);
                                _offset.y = float.Parse(args[4], CultureInfo.InvariantCulture);
                                _offset.z = float.Parse(args[5], CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                _offset.y = float.Parse(args[3], CultureInfo.InvariantCulture);
                            }
                            SetCameraConfig(_distance,_vertical,_horizonal, _offset);
                        }

					}
				}
					break;
				//回调生命周期与摄像相关直接绑定即可
				case EntityMessageName.ADD_SHAKE_CAMERA_LUA_CALLBACK:
				{
					// A new registration replaces the previous callback, a body that is not a
					// LuaFunction clears it, and the callback stays in place across shakes.
					if(_luaShakeOverCallback != null)
					{
						_luaShakeOverCallback = null;
					}
					
					_luaShakeOverCallback = message.Body as LuaFunction;
				}
					break;
				case EntityMessageName.CG_CAMERA_VALUE_OFFSET:
				{
					//x,y,z,夹角，速度，速率型，（偏移类型,xyz为速度,震动时间，正比还是反比幅度)
					string str = (string)(message.Body);
					
					// Body is 'a|b|c|time': the first three fields go to the shake as one
					// magnitude string, and the fourth is its duration.
					string [] arrs = str.Split(new char[]{'|'});
					
					string _temp = string.Format("{0}|{1}|{2}",arrs[0],arrs[1],arrs[2]);
					
					
					float _time = float.Parse(arrs[3], CultureInfo.InvariantCulture);
					
					StartShake(_temp,_time,ShakeType.ChangeValue,EasingCurves.EaseType.linear);
				}
					break;
				case EntityMessageName.CG_CAMERA_VALUE_TO://相机座位偏移
				{
					//目标点，速度，
					string str = (string)(message.Body);
					
					// The body carries six value fields passed on as one string, a seventh field
					// for the duration and an optional eighth integer handed to the shake as extra
					// parameters.
					string [] arrs = str.Split(new char[]{'|'});
					
					//物体速度，距离，物体的夹角
					
					string _temp = string.Format("{0}|{1}|{2}|{3}|{4}|{5}",arrs[0],arrs[1],arrs[2],arrs[3],arrs[4],arrs[5]);

					
					float _time = float.Parse(arrs[6], CultureInfo.InvariantCulture);


					int params_type = 0;

					if(arrs.Length > 7)
					{
						params_type = int.Parse(arrs[7]);
					}
					
					StartShake(_temp,_time,ShakeType.ValueTo,EasingCurves.EaseType.linear,params_type);
				}
					break;
				case EntityMessageName.CAMERA_SET_USE_DELAY:
					string tmpStr = (string)message.Body;
					
					string [] tmpArr = tmpStr.Split(new char[]{'|'});
					// The body is "flag|duration": a flag of "1" turns easing on, and any other
					// flag or a shorter body turns it off.
					if(tmpArr.Length >= 2)
					{
						if(tmpArr[0] == "1")
						{
							useDelay = true;
						}
						else
						{
							useDelay = false;
						}
	
	
						// The duration also sets the ease speed in readyData, so a value of zero
						// or below makes each eased step effectively immediate.
						_duration = float.Parse(tmpArr[1], CultureInfo.InvariantCulture);
						if(easingMethod == null)
						{
							easingMethod = m_easingCurves.GetEasingFunction(_method);
						}
					}
					else
					{
						useDelay = false;
					}
                break;
			}
		}

		/// <summary>
		/// Drops the Lua callback reference after the base teardown, so _updateShake has nothing
		/// left to call.
		/// </summary>
		public void OnDestroy()
		{
			base.OnDestroy();
			_luaShakeOverCallback = null;
		}
    }
}
