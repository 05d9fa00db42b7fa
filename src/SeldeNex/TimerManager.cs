using System.Collections.Generic;
using UnityEngine;

namespace SeldeNex
{
    /// <summary>
    /// 定时器管理，GameMgr 每帧调用 Update
    /// </summary>
    public class TimerManager : Singleton<TimerManager>
    {
        private List<Timer> _timers = new List<Timer>();

        public void Add(Timer timer)
        {
            _timers.Add(timer);
        }

        /// <summary>
        /// Runs and drops every due timer, and drops those whose owner is gone. Timers added by an
        /// action wait for the next call.
        /// </summary>
        public void Update()
        {
            float now = Time.time;
            List<Timer> due = new List<Timer>();
            for (int i = _timers.Count - 1; i >= 0; i--)
            {
                Timer timer = _timers[i];
                if (timer.Owner == null)
                {
                    _timers.RemoveAt(i);
                }
                else if (timer.DueTime <= now)
                {
                    _timers.RemoveAt(i);
                    due.Insert(0, timer);
                }
            }
            foreach (Timer timer in due)
            {
                if (timer.Action != null)
                {
                    timer.Action();
                }
            }
        }

        public override void ResetVal()
        {
            _timers.Clear();
        }
    }
}
