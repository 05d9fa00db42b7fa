// Stand-in for DOTween's inner namespaces: the hidden runner (Core), easing curves (Core.Easing), value plugins (Plugins.Core).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>Hidden component whose Update ticks every active tween.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    /// <summary>Keeps the active tweens and the runner that ticks them.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenComponent _runner;

        /// <summary>
        /// Creates the runner when it is missing or was destroyed (e.g. every object destroyed);
        /// tweens of a destroyed runner are dropped with it.
        /// </summary>
        internal static void EnsureRunner()
        {
            if (_runner != null)
            {
                return;
            }
            _tweens.Clear();
            GameObject go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<DOTweenComponent>();
        }

        internal static void SetCapacity(int capacity)
        {
            if (_tweens.Capacity < capacity)
            {
                _tweens.Capacity = capacity;
            }
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureRunner();
            _tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            Tween[] snapshot = _tweens.ToArray();
            foreach (Tween tween in snapshot)
            {
                if (tween.owner != null || !tween.active
                    || tween.Advance(tween.unscaledTime ? unscaledDeltaTime : deltaTime) >= 0f)
                {
                    _tweens.Remove(tween);
                }
            }
        }
    }
}

namespace DG.Tweening.Core.Easing
{
    /// <summary>The easing curves: fraction of time 0..1 to fraction of change.</summary>
    internal static class EaseCurves
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.InOutExpo:
                    return t < 0.5f
                        ? (float)Math.Pow(2, 20 * t - 10) / 2f
                        : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }
}

namespace DG.Tweening.Plugins.Core
{
    /// <summary>Interpolation of the value types tweens change (not clamped, so eases may overshoot).</summary>
    internal static class VectorLerp
    {
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }
    }
}
