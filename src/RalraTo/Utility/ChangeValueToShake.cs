/*
 * Eases the camera's distance, horizontal angle, vertical angle and center offset to absolute
 * values over a set duration. The magnitude string gives the three camera values and, optionally,
 * three more for the center offset. initWithOtherData records the current values as the start. It
 * then shifts the starting horizontal angle by 360 degrees as horizontal_method selects, so the
 * blend turns the chosen way around the circle. After that, onUpdate advances the eased blend each
 * frame and recalculates the camera until done, and resetPosition jumps straight to the targets.
 */
using RalraTo;
using UnityEngine;
using System.Globalization;


namespace RalraTo.Utility
{
    /// <summary>
    /// 更改摄像机数值
    /// </summary>
    public class ChangeValueToShake : ShakeBaseData
    {
        float m_fAmountDelta;
        float m_fFactor;
        float[] m_arrayFromValue;
        float[] m_arrayToValue;

        /// <summary>
        /// Replaced by the config's current center offset in initWithOtherData.
        /// </summary>
        private Vector3 fromOffset = new Vector3(0, 0.8f, 0 );
        private Vector3 toOffset = new Vector3(0, 0.8f, 0 );

        ICameraConfig _cameraConfig;

        /// <summary>
        /// 0 takes the shorter way round, 1 makes the angle increase, 2 makes it decrease; any
        /// other value blends the raw angles directly.
        /// </summary>
        int horizontal_method = 0;

        public ChangeValueToShake(string _magnitude, float _duration, ShakeType _type,
            EasingCurves.EaseType _method = EasingCurves.EaseType.easeInOutSine, int _horizontal_method = 0)
            : base("0", _duration, _type, _method)
        {
            m_arrayToValue = new float[3];
            m_arrayFromValue = new float[3];

            string[] values = _magnitude.Split('|');
            m_arrayToValue[0] = float.Parse(values[0], CultureInfo.InvariantCulture);
            m_arrayToValue[1] = float.Parse(values[1], CultureInfo.InvariantCulture);
            m_arrayToValue[2] = float.Parse(values[2], CultureInfo.InvariantCulture);

            horizontal_method = _horizontal_method;

            // Only exactly six parts set the target offset; any other count, such as four or five,
            // uses (0, 0.8, 0).
            if(values.Length == 6)
                toOffset = new Vector3(float.Parse(values[3], CultureInfo.InvariantCulture), float.Parse(values[4], CultureInfo.InvariantCulture), float.Parse(values[5], CultureInfo.InvariantCulture));
            else
            {
                toOffset = new Vector3(0, 0.8f, 0);
            }
        }
        /// <summary>
        /// 计算数值
        /// </summary>
        private void _updateValue()
        {
            m_fFactor += m_fAmountDelta * Time.deltaTime;
            float t = Mathf.Clamp01(m_fFactor);
            if (easingMethod != null)
            {
                t = easingMethod(0f, 1f, t);
            }

            _cameraConfig.CurrentCameraDistance = m_arrayFromValue[0] * (1 - t) + m_arrayToValue[0] * t;
            _cameraConfig.CurrentHorizontalAngle = m_arrayFromValue[1] * (1 - t) + m_arrayToValue[1] * t;
            _cameraConfig.CurrentVerticalAngle = m_arrayFromValue[2] * (1 - t) + m_arrayToValue[2] * t;
            // The center offset follows the same eased t as the three camera values.
            _cameraConfig.CenterOffset = fromOffset * (1 - t) + toOffset * t;

            if (m_fFactor > 1)
            {
                _cameraConfig.CurrentCameraDistance = m_arrayToValue[0];
                _cameraConfig.CurrentHorizontalAngle = m_arrayToValue[1];
                _cameraConfig.CurrentVerticalAngle = m_arrayToValue[2];
                _cameraConfig.CenterOffset = toOffset ;
                m_bDone = true;
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="follower"></param>
        /// <param name="looker"></param>
        public override void onInit(Transform follower, Transform looker)
        {
            // Same rate rule as the offset variant: a duration of 0.5 gives 2 per second, and a
            // zero or negative duration gives 1000.
            m_fAmountDelta = Mathf.Abs(m_fDuration > 0 ? 1 / m_fDuration : 1000f);
            m_fFactor = 0;
        }
        /// <summary>
        /// 赋值
        /// </summary>
        /// <param name="configdata"></param>
        public override void initWithOtherData(ICameraConfig configdata)
        {
            _cameraConfig = configdata;
            m_arrayFromValue[0] = _cameraConfig.CurrentCameraDistance;
            m_arrayFromValue[1] = _cameraConfig.CurrentHorizontalAngle;
            m_arrayFromValue[2] = _cameraConfig.CurrentVerticalAngle;

            // Only the start angle is shifted below; the target stays as given, so the final angle
            // equals it exactly.
            float m_first = m_arrayFromValue[1];
            float m_second = m_arrayToValue[1];

            if (horizontal_method == 0)//最近方向
            {
                // For start 350 and target 10: num1 = 340 and num2 = 20, and the swap makes num1 =
                // 20, the wrapped gap; since 20 ≤ 340 the start becomes -10, giving a 20-degree
                // turn. For start 10 and target 350 the start becomes 370 instead.
                float num1 = Mathf.Abs(m_first - m_second);
                float num2 = 360.0f - num1;
                if (m_first > m_second)
                {
                    float temp = num1;
                    num1 = num2;
                    num2 = temp;
                }
                // When the two gaps are equal, the start is shifted only if it is above the
                // target, which makes the angle increase.
                if (num1 > num2)
                {
                    if (m_first < m_second)
                        m_first += 360;
                }
                else if (m_first > m_second)
                    m_first -= 360;
            }
            else if (horizontal_method == 1)//顺时针
            {
                // Start 90 and target 30 becomes -270 to 30, an increase of 300 degrees.
                if (m_first > m_second)
                    m_first -= 360;
            }
            else if (horizontal_method == 2)//逆时针
            {
                // Start 30 and target 90 becomes 390 to 90, a decrease of 300 degrees.
                if (m_first < m_second)
                    m_first += 360;
            }

            // During the blend, angles can fall below 0 or above 360, as with -10 to 10, and are
            // written to the config unnormalized.
            m_arrayFromValue[1] = m_first;
            m_arrayToValue[1] = m_second;

            // The offset blend starts from wherever the center offset currently is.
            fromOffset = _cameraConfig.CenterOffset;

            m_bDone = false;
            m_bStart = true;

        }
        /// <summary>
        /// 每帧计算
        /// </summary>
        /// <param name="target"></param>
        public override bool onUpdate(Transform target)
        {
            // Returns true only once the blend has completed or resetPosition has run.
            if (!m_bStart)
                return false;
            if (m_bDone)
                return true;
            _updateValue();
            _cameraConfig.Calculate();
            return false;
        }
        /// <summary>
        /// 震动复位
        /// </summary>
        /// <param name="target"></param>
        public override void resetPosition(Transform target)
        {
            // Jumps to all targets, including the target center offset, then recalculates and
            // restores the backup when the config is a CameraController.
            _cameraConfig.CurrentCameraDistance = m_arrayToValue[0];
            _cameraConfig.CurrentHorizontalAngle = m_arrayToValue[1];
            _cameraConfig.CurrentVerticalAngle = m_arrayToValue[2];
            _cameraConfig.CenterOffset = toOffset;
            _cameraConfig.Calculate();

            CameraController controller = _cameraConfig as CameraController;
            if (controller != null)
            {
                controller.resetBackupCameraConfig();
            }

            m_bDone = true;
        }
    }
}
