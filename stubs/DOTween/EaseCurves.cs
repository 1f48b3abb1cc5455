// Stand-in for DOTween (DG.Tweening): the ease curves, the standard Penner equations.
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        /// <summary>
        /// The Back eases always use an overshoot of 1.70158 here, while DOTween's SetEase can take
        /// another overshoot value; 1.70158 is DOTween's default.
        /// </summary>
        const double Back = 1.70158, BackInOut = Back * 1.525;

        internal static float Evaluate(Ease ease, float time)
        {
            if (time <= 0f) return 0f;
            if (time >= 1f) return 1f;
            double t = time;
            switch (ease)
            {
                case Ease.Linear: return time;
                case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.InQuad: return (float)(t * t);
                case Ease.OutQuad: return (float)(1 - (1 - t) * (1 - t));
                case Ease.InOutQuad: return (float)(t < 0.5 ? 2 * t * t : 1 - Math.Pow(-2 * t + 2, 2) / 2);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InBack: return (float)((Back + 1) * t * t * t - Back * t * t);
                case Ease.OutBack: return (float)(1 + (Back + 1) * Math.Pow(t - 1, 3) + Back * Math.Pow(t - 1, 2));
                case Ease.InOutBack:
                    return (float)(t < 0.5
                        ? Math.Pow(2 * t, 2) * ((BackInOut + 1) * 2 * t - BackInOut) / 2
                        : (Math.Pow(2 * t - 2, 2) * ((BackInOut + 1) * (2 * t - 2) + BackInOut) + 2) / 2);
                case Ease.InBounce: return (float)(1 - OutBounce(1 - t));
                case Ease.OutBounce: return (float)OutBounce(t);
                case Ease.InOutBounce: return (float)(t < 0.5 ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2);
                default: return time;
            }
        }

        static double OutBounce(double t)
        {
            const double n = 7.5625, d = 2.75;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5 / d) * t + 0.75;
            if (t < 2.5 / d) return n * (t -= 2.25 / d) * t + 0.9375;
            return n * (t -= 2.625 / d) * t + 0.984375;
        }
    }
}
