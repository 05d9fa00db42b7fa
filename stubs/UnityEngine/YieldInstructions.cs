// Stand-in for Unity's engine: yield instructions and coroutine handles.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of the values a coroutine may yield.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Resumes once this many seconds of scaled game time have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    /// <summary>Resumes at the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A yield value that keeps the coroutine waiting while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>Resumes once this many seconds of unscaled time have passed.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _seconds;
        private double _until = -1;

        public WaitForSecondsRealtime(float seconds)
        {
            _seconds = seconds;
        }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0)
                {
                    _until = Time.RealTime + _seconds;
                }
                return Time.RealTime < _until - 1e-6;
            }
        }
    }

    /// <summary>
    /// An operation that finishes later; yielding it waits until isDone. The base one is done at
    /// once; derived classes override isDone.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone => true;
    }
}
