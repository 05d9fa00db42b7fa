// Stand-in for DOTween (DG.Tweening): entry points, ease names, callbacks and the Transform shortcuts.
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;

namespace DG.Tweening
{
    /// <summary>Callback without arguments, run when a tween completes or a sequence reaches it.</summary>
    public delegate void TweenCallback();

    /// <summary>Easing curves. OutQuad is the default of every tween.</summary>
    public enum Ease
    {
        OutQuad,
        InOutExpo
    }

    /// <summary>Global entry points.</summary>
    public static class DOTween
    {
        /// <summary>Makes sure the hidden runner that ticks tweens exists.</summary>
        public static void Init()
        {
            TweenManager.EnsureRunner();
        }

        /// <summary>Reserves room in the active tween list.</summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            TweenManager.SetCapacity(tweenersCapacity + sequencesCapacity);
        }

        /// <summary>Creates an empty sequence that starts playing on the next update.</summary>
        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }
    }

    /// <summary>Transform shortcuts: DOMove (world position) and DOScale (local scale).</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new Tweener(duration, () => target != null, () =>
            {
                Vector3 start = target.position;
                return t => target.position = VectorLerp.Lerp(start, endValue, t);
            }));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new Tweener(duration, () => target != null, () =>
            {
                Vector3 start = target.localScale;
                return t => target.localScale = VectorLerp.Lerp(start, endValue, t);
            }));
        }
    }

    /// <summary>Chained settings of a tween.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
