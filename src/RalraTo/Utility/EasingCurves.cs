/*
 * GetEasingFunction turns an EaseType into a delegate that scales one shared curve between start
 * and end. Most types become a curve kind plus a mode. The mode picks in, out or in-out, and Ease
 * builds out and in-out from the kind's ease-in curve in In. Spring and linear stand outside that
 * grouping and have their own formulas.
 */
using UnityEngine;

namespace RalraTo.Utility
{
    /// <summary>
    /// Easing functions by EaseType. Lua passes the type as a number in this order, from 0.
    /// Each function maps value 0..1 to start..end; a number outside the list gives linear.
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
            int i = (int)type;
            if (type == EaseType.spring)
            {
                return (start, end, value) => start + (end - start) * Spring(value);
            }
            // A number cast from Lua beyond 0..31, or linear itself, gives the straight line.
            if (i < 0 || i > (int)EaseType.easeInOutElastic || type == EaseType.linear)
            {
                return (start, end, value) => start + (end - start) * value;
            }
            // The kinds come in threes (in, out, in-out): seven before linear and spring, three
            // after them.
            int n = i < (int)EaseType.linear ? i : i - (int)EaseType.easeInBounce;
            // Example: easeOutCubic is 4, so n is 4, kind 1 (cubic), mode 1 (out); easeInOutBack
            // is 28, so n is 28 - 23 = 5, kind 1 + 7 = 8 (back), mode 2 (in-out).
            int kind = n / 3 + (i < (int)EaseType.linear ? 0 : 7);
            int mode = n % 3;
            return (start, end, value) => start + (end - start) * Ease(kind, mode, value);
        }

        static float Ease(int kind, int mode, float v)
        {
            if (mode == 0)
            {
                return In(kind, v);
            }
            if (mode == 1)
            {
                // Out is the in curve turned about its centre: for quad at v = 0.5 it gives 1 -
                // 0.25 = 0.75.
                return 1f - In(kind, 1f - v);
            }
            // The first half plays the in curve at double speed and the second half its mirror.
            // Every In curve is 0 at v = 0 and 1 at v = 1, so both halves give 0.5 at v = 0.5.
            return v < 0.5f ? In(kind, 2f * v) / 2f : 1f - In(kind, 2f - 2f * v) / 2f;
        }

        /// <summary>
        /// The ease-in curve of a kind: quad, cubic, quart, quint, sine, expo, circ, bounce, back,
        /// elastic.
        /// </summary>
        static float In(int kind, float v)
        {
            switch (kind)
            {
                case 0: return v * v;
                case 1: return v * v * v;
                case 2: return v * v * v * v;
                case 3: return v * v * v * v * v;
                case 4: return 1f - Mathf.Cos(v * Mathf.PI / 2f);
                // The explicit 0 is needed because 2^(10 * -1) is about 0.001, not 0.
                case 5: return v <= 0f ? 0f : Mathf.Pow(2f, 10f * (v - 1f));
                case 6: return 1f - Mathf.Sqrt(1f - v * v);
                case 7: return 1f - BounceOut(1f - v);
                // Back dips below 0 for small v and reaches 1 at v = 1.
                case 8: return v * v * (2.70158f * v - 1.70158f);
                default:
                    // Elastic returns its ends exactly; between them the sine makes it swing
                    // around its growing power-of-two envelope.
                    if (v <= 0f || v >= 1f)
                    {
                        return v;
                    }
                    return -Mathf.Pow(2f, 10f * (v - 1f)) * Mathf.Sin((v - 1.075f) * 2f * Mathf.PI / 0.3f);
            }
        }

        /// <summary>
        /// Four parabolas with the same factor 7.5625. The first rises from 0 to 1 at v = 1/2.75.
        /// The later ones dip to 0.75, 0.9375 and 0.984375 at their middles and end again at 1; for
        /// example, the last piece at v = 1 gives 0.015625 + 0.984375 = 1.
        /// </summary>
        static float BounceOut(float v)
        {
            if (v < 1f / 2.75f)
            {
                return 7.5625f * v * v;
            }
            if (v < 2f / 2.75f)
            {
                v -= 1.5f / 2.75f;
                return 7.5625f * v * v + 0.75f;
            }
            if (v < 2.5f / 2.75f)
            {
                v -= 2.25f / 2.75f;
                return 7.5625f * v * v + 0.9375f;
            }
            v -= 2.625f / 2.75f;
            return 7.5625f * v * v + 0.984375f;
        }

        static float Spring(float v)
        {
            // Clamping holds values outside 0..1 at the ends. The result is 0 at v = 0 and 1 at v
            // = 1, and goes past 1 between them: about 1.05 at v = 0.5.
            v = Mathf.Clamp01(v);
            return (Mathf.Sin(v * Mathf.PI * (0.2f + 2.5f * v * v * v)) * Mathf.Pow(1f - v, 2.2f) + v) * (1f + 1.2f * (1f - v));
        }
    }
}
