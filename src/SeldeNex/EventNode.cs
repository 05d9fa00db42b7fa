using System.Collections.Generic;
using UnityEngine;

namespace SeldeNex
{
    /// <summary>
    /// 事件节点：按事件编号保存监听者，发送时按优先级从高到低调用
    /// </summary>
    public class EventNode : MonoBehaviour
    {
        private Dictionary<EventDefine, List<IEventListener>> _dicListeners = new Dictionary<EventDefine, List<IEventListener>>();

        /// <summary>
        /// The list stays sorted by EventPriority, highest first; equal priorities keep the order
        /// they were added in. Adding the same listener twice keeps one.
        /// </summary>
        public void AddEventListener(EventDefine id, IEventListener listener)
        {
            List<IEventListener> listeners;
            if (!_dicListeners.TryGetValue(id, out listeners))
            {
                listeners = new List<IEventListener>();
                _dicListeners.Add(id, listeners);
            }
            if (listeners.Contains(listener))
            {
                return;
            }
            int index = 0;
            while (index < listeners.Count && listeners[index].EventPriority >= listener.EventPriority)
            {
                index++;
            }
            listeners.Insert(index, listener);
        }

        public void RemoveEventListener(EventDefine id, IEventListener listener)
        {
            List<IEventListener> listeners;
            if (_dicListeners.TryGetValue(id, out listeners))
            {
                listeners.Remove(listener);
            }
        }

        /// <summary>
        /// Calls HandlerEvent of each listener of id in priority order, until one returns false.
        /// A copy is walked, so listeners may add or remove themselves meanwhile.
        /// </summary>
        public void SendEvent(EventDefine id, object param1 = null, object param2 = null)
        {
            List<IEventListener> listeners;
            if (!_dicListeners.TryGetValue(id, out listeners))
            {
                return;
            }
            foreach (IEventListener listener in listeners.ToArray())
            {
                if (!listener.HandlerEvent(id, param1, param2))
                {
                    break;
                }
            }
        }
    }
}
