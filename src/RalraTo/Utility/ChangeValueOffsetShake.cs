/*
 * Eases the camera's distance, horizontal angle and vertical angle away from their current values
 * by fixed offsets over a set duration. The constructor parses the three offsets.
 * initWithOtherData reads the starting values from the camera config, turns the offsets into
 * absolute targets and arms the effect. onInit supplies the per-second rate and resets progress.
 * onUpdate then advances, applies and recalculates each frame until the targets are reached.
 */
using RalraTo;
using UnityEngine;
using System.Globalization;


namespace RalraTo.Utility
{
    /// <summary>
    /// 更改摄像机公式参数
    /// 比如，改变距离，改变非旋转
    /// 比如，拉近距离（负数），或者拉远距离（正数）
    /// 改变俯视角度
    /// </summary>
    public class ChangeValueOffsetShake : ShakeBaseData
    {
        /// <summary>
        /// Progress added per second, the inverse of the duration.
        /// </summary>
        float m_fAmountDelta;
        /// <summary>
        /// Accumulated progress; it runs from 0 to just past 1.
        /// </summary>
        float m_fFactor;
        float[] m_arrayFromValue;
        /// <summary>
        /// Holds the parsed offsets until initWithOtherData, then the absolute targets.
        /// </summary>
        float[] m_arrayToValue;

        ICameraConfig _cameraConfig;

        /// <summary>
        /// The magnitude string is distance, horizontal angle and vertical angle offsets separated
        /// by '|', such as "-2|15|0"; fewer than three parts throws IndexOutOfRangeException, and a
        /// non-number throws FormatException.
        /// </summary>
        public ChangeValueOffsetShake(string _magnitude, float _duration, ShakeType _type,
            EasingCurves.EaseType _method = EasingCurves.EaseType.easeInOutSine)
            : base("0", _duration, _type, _method)
        {
            m_arrayToValue = new float[3];
            m_arrayFromValue = new float[3];

            string[] values = _magnitude.Split('|');
            m_arrayToValue[0] = float.Parse(values[0], CultureInfo.InvariantCulture);
            m_arrayToValue[1] = float.Parse(values[1], CultureInfo.InvariantCulture);
            m_arrayToValue[2] = float.Parse(values[2], CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// 计算数值
        /// </summary>
        private void _updateValue()
        {
            m_fFactor += m_fAmountDelta * Time.deltaTime;
            // Clamping keeps the last frame, where progress passes 1, from extrapolating beyond
            // the target.
            float t = Mathf.Clamp01(m_fFactor);
            if (easingMethod != null)
            {
                t = easingMethod(0f, 1f, t);
            }

            // Linear blend with the eased t; distance from 10 to 8 at t = 0.5 gives 9.
            _cameraConfig.CurrentCameraDistance = m_arrayFromValue[0] * (1 - t) + m_arrayToValue[0] * t;
            _cameraConfig.CurrentHorizontalAngle = m_arrayFromValue[1] * (1 - t) + m_arrayToValue[1] * t;
            _cameraConfig.CurrentVerticalAngle = m_arrayFromValue[2] * (1 - t) + m_arrayToValue[2] * t;

            // On the frame progress passes 1, the values snap exactly to the targets and the
            // effect is marked done.
            if (m_fFactor > 1)
            {
                _cameraConfig.CurrentCameraDistance = m_arrayToValue[0];
                _cameraConfig.CurrentHorizontalAngle = m_arrayToValue[1];
                _cameraConfig.CurrentVerticalAngle = m_arrayToValue[2];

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
            // A duration of 0.5 gives 2 per second, so it finishes after about half a second; a
            // zero or negative duration uses 1000, finishing within about a frame.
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

            for (int i = 0; i < m_arrayToValue.Length; ++i)
            {
                // Offset plus start gives the target: distance 10 with offset -2 becomes 8. After
                // this loop the array no longer holds offsets.
                m_arrayToValue[i] = m_arrayFromValue[i] + m_arrayToValue[i];
            }

            m_bDone = false;
            m_bStart = true;
        }
        /// <summary>
        /// 每帧计算
        /// </summary>
        /// <param name="target"></param>
        public override bool onUpdate(Transform target)
        {
            // Before initWithOtherData has armed it, the effect reports unfinished and changes
            // nothing.
            if (!m_bStart)
                return false;
            if (m_bDone)
                return true;
            _updateValue();
            // The camera is recalculated after the three values are written, so each frame uses
            // all of them together.
            _cameraConfig.Calculate();
            return false;
        }
        /// <summary>
        /// 震动复位
        /// </summary>
        /// <param name="target"></param>
        public override void resetPosition(Transform target)
        {
            // Reset jumps to the targets, not back to the starting values.
            _cameraConfig.CurrentCameraDistance = m_arrayToValue[0];
            _cameraConfig.CurrentHorizontalAngle = m_arrayToValue[1];
            _cameraConfig.CurrentVerticalAngle = m_arrayToValue[2];
            _cameraConfig.Calculate();

            // The backup config is restored only when the config is a CameraController.
            CameraController controller = _cameraConfig as CameraController;
            if (controller != null)
            {
                controller.resetBackupCameraConfig();
            }

            m_bDone = true;
        }
    }
}
