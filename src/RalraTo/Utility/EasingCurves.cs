namespace RalraTo.Utility
{
    /// <summary>
    /// Easing functions by EaseType. Lua passes the type as a number in this order, from 0.
    /// </summary>
    public class EasingCurves
    {
        public enum EaseType
        {
            easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
            easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
            easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
            easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
            easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic,
            easeInOutElastic,
        }

        public delegate float EasingFunction(float start, float end, float value);

        public EasingFunction GetEasingFunction(EaseType type)
        {
            return null;
        }
    }
}
