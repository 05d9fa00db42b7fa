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
            List<Timer> due = _timers.FindAll(timer => timer.Owner != null && timer.DueTime <= now);
            _timers.RemoveAll(timer => timer.Owner == null || timer.DueTime <= now);
            foreach (Timer timer in due)
            {
                timer.Action();
            }
        }
    }
}
