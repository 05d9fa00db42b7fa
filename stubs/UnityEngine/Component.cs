// Stand-in for Unity's engine: Component, Behaviour, MonoBehaviour (coroutines, InvokeRepeating), Coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _live;
        internal bool _started;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject._transform;

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public bool CompareTag(string tag)
        {
            return _gameObject.CompareTag(tag);
        }

        /// <summary>Whether Update and OnEnable apply (Behaviours override with their enabled flag).</summary>
        internal virtual bool IsEnabled => true;
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        internal bool _enabled = true;

        /// <summary>Setting it on an active object calls OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (_destroyed || !_awoken || !_gameObject.activeInHierarchy)
                {
                    return;
                }
                if (value)
                {
                    Engine.Wake(this);
                }
                else
                {
                    Engine.Sleep(this);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && !_destroyed && _gameObject.activeInHierarchy;

        internal override bool IsEnabled => _enabled;
    }

    /// <summary>Base of game scripts: messages are found by name on the script's methods.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine now up to its first yield; it then resumes each frame as its yields say.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (_destroyed || !_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.Coroutines.Add(co);
            co.Resume();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine is not null && routine.Owner == this)
            {
                routine.Done = true;
            }
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        /// <summary>Calls the method named methodName after time seconds, then every repeatRate seconds (game time).</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // No check on repeatRate here, unlike Unity, which throws when the repeat rate is zero
            // or less, so a timer with such a rate is added to Engine.Timers without complaint.
            Engine.Timers.Add(new InvokeTimer
            {
                Owner = this,
                Method = methodName,
                Due = Time.GameTime + time,
                Rate = repeatRate,
            });
        }
    }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object Wait;
        internal int WaitFrame;
        internal double WaitUntil;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _stack.Push(routine);
        }

        /// <summary>Whether the current wait is over (not for WaitForEndOfFrame, which the end of frame handles).</summary>
        internal bool Ready
        {
            get
            {
                if (Done || Wait is WaitForEndOfFrame || Time.Frame <= WaitFrame)
                {
                    return false;
                }
                switch (Wait)
                {
                    case WaitForSeconds _:
                        return Time.GameTime >= WaitUntil - 1e-6;
                    case AsyncOperation op:
                        return op.isDone;
                    default:
                        return true;
                }
            }
        }

        /// <summary>Steps the routine (and nested routines) until it yields a wait or ends.</summary>
        internal void Resume()
        {
            while (!Done)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Done = true;
                    return;
                }
                if (Done)
                {
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Done = true;
                    }
                    continue;
                }
                object value = top.Current;
                if (value is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                Wait = value;
                WaitFrame = Time.Frame;
                if (value is WaitForSeconds w)
                {
                    WaitUntil = Time.GameTime + w.Seconds;
                }
                return;
            }
        }
    }

    internal sealed class InvokeTimer
    {
        internal MonoBehaviour Owner;
        internal string Method;
        internal double Due;
        internal float Rate;
    }
}
