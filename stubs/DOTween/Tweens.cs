// Stand-in for DOTween (DG.Tweening): the Tween, Tweener and Sequence types, advanced over game time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    /// <summary>Base of tweens and sequences: duration, ease, completion callback.</summary>
    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true;
        internal bool unscaledTime;
        internal Sequence owner;

        /// <summary>Stops the tween without OnComplete.</summary>
        public void Kill()
        {
            active = false;
        }

        /// <summary>
        /// Advances by dt seconds. Returns the time left over when the tween ended during this step
        /// (completed or killed), or -1 while it is still running.
        /// </summary>
        internal abstract float Advance(float dt);

        internal void Complete()
        {
            active = false;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>Tween of one value from its value at start to an end value.</summary>
    public class Tweener : Tween
    {
        private readonly Func<bool> _targetAlive;
        private readonly Func<Action<float>> _startup;
        private Action<float> _apply;

        /// <summary>
        /// startup runs on the first update: it reads the start value and returns the setter
        /// taking the eased fraction 0..1 (no startup: the tween only waits its duration).
        /// targetAlive false stops the tween without OnComplete.
        /// </summary>
        internal Tweener(float duration, Func<bool> targetAlive, Func<Action<float>> startup)
        {
            this.duration = duration;
            _targetAlive = targetAlive;
            _startup = startup;
        }

        internal override float Advance(float dt)
        {
            if (!_targetAlive())
            {
                active = false;
                return 0f;
            }
            if (_apply == null && _startup != null)
            {
                _apply = _startup();
            }
            float left = dt - (duration - elapsed);
            elapsed = left >= 0f ? duration : elapsed + dt;
            float fraction = duration <= 0f ? 1f : elapsed / duration;
            if (_apply != null)
            {
                _apply(EaseCurves.Evaluate(ease, fraction));
            }
            if (left < 0f)
            {
                return -1f;
            }
            Complete();
            return left;
        }
    }

    /// <summary>Plays appended tweens and callbacks one after another.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<object> _items = new List<object>();
        private int _index;

        /// <summary>Adds a tween to the end; it now plays only as part of this sequence.</summary>
        public Sequence Append(Tween t)
        {
            if (t != null)
            {
                t.owner = this;
                _items.Add(t);
            }
            return this;
        }

        /// <summary>Adds a callback to the end, run when the sequence reaches it.</summary>
        public Sequence AppendCallback(TweenCallback callback)
        {
            if (callback != null)
            {
                _items.Add(callback);
            }
            return this;
        }

        internal override float Advance(float dt)
        {
            while (_index < _items.Count)
            {
                object item = _items[_index];
                TweenCallback callback = item as TweenCallback;
                if (callback != null)
                {
                    _index++;
                    callback();
                    continue;
                }
                float left = ((Tween)item).Advance(dt);
                if (left < 0f)
                {
                    return -1f;
                }
                dt = left;
                _index++;
            }
            Complete();
            return dt;
        }
    }

}
