#if PRO_VERSION

using DG.Tweening.Core;
using DG.Tweening.Plugins;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenProShortcuts
    {
        static DOTweenProShortcuts(){ new SpiralPlugin(); } // Forces compilation of tweener ID so it is reconized by DOTween

        #region DOTweenPro

        //================================================ TRANSFORM ==========================================

        /// <summary>Tweens a Transform's position in a spiral way towards the given end value</summary>
        /// <param name="axis">Spiral circle axis</param>
        public static Tweener DOSpiral(
            this Transform target, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.Expand, float speed = 1, float frequency = 10,
            float depth = 0, bool snapping = false
        ){
            if (Mathf.Approximately(speed, 0)) speed = 1;
            if (axis == null || axis == Vector3.zero) axis = Vector3.forward;
            TweenerCore<Vector3, Vector3, SpiralOptions> t
                = DOTween.To(SpiralPlugin.Get(), () => target.localPosition, x => target.localPosition = x, (Vector3)axis, duration)
                .SetOptions(mode, speed, frequency, depth, snapping)
                .SetTarget(target);
            return t;
        }

        #endregion

        #region DOTweenPro - Physics

        //================================================ RIGIDBODY ==========================================

        /// <summary>Tweens a Rigidbody’s position in a spiral way towards the given end value</summary>
        /// <param name="axis">Spiral circle axis</param>
        public static Tweener DOSpiral(
            this Rigidbody target, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.Expand, float speed = 1, float frequency = 10,
            float depth = 0, bool snapping = false
        ){
            if (Mathf.Approximately(speed, 0)) speed = 1;
            if (axis == null || axis == Vector3.zero) axis = Vector3.forward;
            TweenerCore<Vector3, Vector3, SpiralOptions> t
                = DOTween.To(SpiralPlugin.Get(), () => target.position, target.MovePosition, (Vector3)axis, duration)
                .SetOptions(mode, speed, frequency, depth, snapping)
                .SetTarget(target);
            return t;
        }

        #endregion
    }
}

#endif
