// Stand-in for DOTween's ease evaluation (DG.Tweening, a tween library): the standard Penner curves, Flash and AnimationCurve eases, on a normalized 0..1 time.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class EaseManager
    {
        const float HalfPi = (float)(Math.PI / 2), TwoPi = (float)(Math.PI * 2);

        /// <summary>Eased progress (0 at start, 1 at end; Back/Elastic overshoot) for a normalized time t.</summary>
        public static float Evaluate(Ease ease, float t, float overshootOrAmplitude = 1.70158f, float period = 0f, AnimationCurve curve = null)
        {
            // This stub takes a time already normalized to 0..1, plus an optional AnimationCurve
            // for custom eases; DOTween's own EaseManager.Evaluate takes the elapsed time, the
            // duration and a custom ease function instead.
            if (t <= 0f && ease != Ease.INTERNAL_Custom) return 0f;
            if (t >= 1f && ease != Ease.INTERNAL_Custom && ease != Ease.INTERNAL_Zero) return ease >= Ease.Flash && ease <= Ease.InOutFlash ? FlashEnd(overshootOrAmplitude) : 1f;
            float s = overshootOrAmplitude;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: { float u = 1f - t; return 1f - u * u * u * u; }
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (float)Math.Pow(1f - t, 4);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: return 1f - (float)Math.Pow(1f - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16f * (float)Math.Pow(t, 5) : 1f - 16f * (float)Math.Pow(1f - t, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc: return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1f - 4f * t * t)) : 0.5f * ((float)Math.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                case Ease.InOutBack:
                {
                    float s2 = s * 1.525f;
                    if (t < 0.5f) { float u = 2f * t; return 0.5f * (u * u * ((s2 + 1f) * u - s2)); }
                    float v = 2f * t - 2f; return 0.5f * (v * v * ((s2 + 1f) * v + s2) + 2f);
                }
                case Ease.InElastic: return 1f - OutElastic(1f - t, s, period, 0.3f);
                case Ease.OutElastic: return OutElastic(t, s, period, 0.3f);
                case Ease.InOutElastic:
                    return t < 0.5f ? 0.5f * (1f - OutElastic(1f - 2f * t, s, period, 0.45f))
                                    : 0.5f * OutElastic(2f * t - 1f, s, period, 0.45f) + 0.5f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * OutBounce(2f * t - 1f) + 0.5f;
                case Ease.Flash: case Ease.InFlash: case Ease.OutFlash: case Ease.InOutFlash: return Flash(ease, t, s, period);
                case Ease.INTERNAL_Zero: return 1f;
                case Ease.INTERNAL_Custom: return curve != null ? curve.Evaluate(t) : t;
                default: { float u = 1f - t; return 1f - u * u; } // Unset and OutQuad: DOTween's default ease
            }
        }

        static float OutElastic(float t, float amplitude, float period, float defaultPeriod)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            float p = period > 0f ? period : defaultPeriod, a = amplitude, sh;
            if (a < 1f) { a = 1f; sh = p / 4f; }
            else sh = p / TwoPi * (float)Math.Asin(1f / a);
            return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - sh) * TwoPi / p) + 1f;
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }

        // Flash eases go back and forth between start and end: overshoot gives the number of
        // half-flashes (an odd count ends on the end value, an even one on the start value) and
        // period (-1..1) damps the later flashes (positive) or the earlier ones (negative).
        static int FlashCount(float overshoot) => Math.Max(1, (int)Math.Round(overshoot));
        static float FlashEnd(float overshoot) => FlashCount(overshoot) % 2 == 1 ? 1f : 0f;

        static float Flash(Ease ease, float t, float overshoot, float period)
        {
            int n = FlashCount(overshoot);
            float seg = t * n;
            int k = Math.Min((int)seg, n - 1);
            float u = seg - k;
            switch (ease)
            {
                case Ease.InFlash: u = u * u; break;
                case Ease.OutFlash: u = 1f - (1f - u) * (1f - u); break;
                case Ease.InOutFlash: u = u < 0.5f ? 2f * u * u : 1f - 2f * (1f - u) * (1f - u); break;
            }
            float v = k % 2 == 0 ? u : 1f - u;
            if (period != 0f)
            {
                float damp = Mathf.Clamp(period, -1f, 1f);
                float w = damp > 0 ? 1f - damp * t : 1f + damp * (1f - t);
                float end = FlashEnd(overshoot);
                v = end + (v - end) * w;
            }
            return v;
        }
    }
}
