using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SeldeNex
{
    /// <summary>
    /// 延时任务，由 TimerManager 在游戏时间到点后执行
    /// </summary>
    public class Timer
    {
        /// <summary>
        /// The action is dropped without running when its owner has been destroyed by then.
        /// </summary>
        public Object Owner { get; private set; }
        public Action Action { get; private set; }
        /// <summary>
        /// Time.time at which the action is due.
        /// </summary>
        public float DueTime { get; private set; }

        /// <summary>
        /// Runs action once, delay seconds of game time from now, while owner lives.
        /// </summary>
        public static void Schedule(Object owner, float delay, Action action)
        {
            Timer timer = new Timer();
            timer.Owner = owner;
            timer.Action = action;
            timer.DueTime = Time.time + delay;
            Singleton<TimerManager>.Instance.Add(timer);
        }
    }
}
