// Stands in for DOTween's Ease: the eases the game names, with the standard easing formulas
// (Back overshoot 1.70158). Written from the game's calls; not DOTween's source.
using System;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InOutSine, InQuint, InBack, OutBack, InOutBack }

    internal static class Eases
    {
        const float Overshoot = 1.70158f;

        /// <summary>The eased fraction for a time fraction p in [0, 1].</summary>
        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return p * (2 - p);
                case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : -1 + (4 - 2 * p) * p;
                case Ease.InOutSine: return (float)(1 - Math.Cos(Math.PI * p)) / 2;
                case Ease.InQuint: return p * p * p * p * p;
                case Ease.InBack: return p * p * ((Overshoot + 1) * p - Overshoot);
                case Ease.OutBack: { float q = p - 1; return q * q * ((Overshoot + 1) * q + Overshoot) + 1; }
                case Ease.InOutBack:
                    {
                        const float s = Overshoot * 1.525f;
                        float q = p * 2;
                        if (q < 1) return 0.5f * q * q * ((s + 1) * q - s);
                        q -= 2;
                        return 0.5f * (q * q * ((s + 1) * q + s) + 2);
                    }
                default: return p;
            }
        }
    }
}
