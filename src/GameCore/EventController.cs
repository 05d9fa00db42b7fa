/*
 * Routes messages by keeping one multicast delegate per EMessageType. Every AddListener overload,
 * for zero to four arguments, passes through OnListenerAdding, which refuses a handler of another
 * delegate type than the one already stored. RemoveListener drops the key once its last handler is
 * gone. TriggerEvent casts the stored delegate to the Action type matching its arguments and
 * invokes it synchronously, calling listeners in the order they were added; with no listeners it
 * does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
    /// <summary>
    /// 事件路由：每个消息类型一个委托，监听者的参数类型必须和第一个监听者一致
    /// </summary>
    public class EventController
    {
        /// <summary>
        /// A key exists only while at least one handler is stored, and each value holds handlers of
        /// a single delegate type.
        /// </summary>
        private Dictionary<EMessageType, Delegate> _theRouter = new Dictionary<EMessageType, Delegate>();

        /// <summary>
        /// 路由表
        /// </summary>
        public Dictionary<EMessageType, Delegate> TheRouter
        {
            // Callers get the live dictionary itself, so changes made through it do not pass the
            // type check in OnListenerAdding.
            get { return _theRouter; }
        }

        /// <summary>
        /// 清空所有监听
        /// </summary>
        public void ClearAllListener()
        {
            _theRouter.Clear();
        }

        /// <summary>
        /// A handler whose type differs from the one already routed for this message is refused
        /// with an error and not added.
        /// </summary>
        private void OnListenerAdding(EMessageType eventType, Delegate handler)
        {
            Delegate current;
            // Type check is by exact runtime delegate type: after AddListener<int>(X, f),
            // AddListener<string>(X, g) logs an error and X still runs only f; Action<int> and
            // Action<long> also count as different.
            if (_theRouter.TryGetValue(eventType, out current) && current != null && current.GetType() != handler.GetType())
            {
                Debug.LogError(string.Format("添加监听失败：消息 {0} 的监听类型是 {1}，不能添加 {2}", eventType, current.GetType().Name, handler.GetType().Name));
                return;
            }
            // Combine with a null current yields the handler itself, which starts a new entry;
            // adding the same handler twice makes it run twice per trigger.
            _theRouter[eventType] = Delegate.Combine(current, handler);
        }

        private void OnListenerRemoving(EMessageType eventType, Delegate handler)
        {
            Delegate current;
            if (!_theRouter.TryGetValue(eventType, out current) || current == null)
            {
                // Removing from a message with no listeners is silently ignored.
                return;
            }
            if (current.GetType() != handler.GetType())
            {
                Debug.LogError(string.Format("移除监听失败：消息 {0} 的监听类型是 {1}，不能移除 {2}", eventType, current.GetType().Name, handler.GetType().Name));
                return;
            }
            // Remove takes out the last matching occurrence and returns null when nothing is left,
            // so the key is deleted and triggers find no listener.
            current = Delegate.Remove(current, handler);
            if (current == null)
            {
                _theRouter.Remove(eventType);
            }
            else
            {
                _theRouter[eventType] = current;
            }
        }

        /// <summary>
        /// Returns the routed delegate as T. Null when nobody listens; an error and null when the
        /// listeners take other arguments than the trigger gives.
        /// </summary>
        private T GetHandler<T>(EMessageType eventType) where T : Delegate
        {
            Delegate current;
            if (!_theRouter.TryGetValue(eventType, out current) || current == null)
            {
                return null;
            }
            // The cast fails when the trigger's argument types differ, e.g. TriggerEvent<int> on
            // Action<string> listeners logs an error and invokes nothing.
            T handler = current as T;
            if (handler == null)
            {
                Debug.LogError(string.Format("触发事件失败：消息 {0} 的监听类型是 {1}，触发类型是 {2}", eventType, current.GetType().Name, typeof(T).Name));
            }
            return handler;
        }

        public void AddListener(EMessageType eventType, Action handler)
        {
            OnListenerAdding(eventType, handler);
        }

        public void AddListener<T>(EMessageType eventType, Action<T> handler)
        {
            OnListenerAdding(eventType, handler);
        }

        public void AddListener<T, U>(EMessageType eventType, Action<T, U> handler)
        {
            OnListenerAdding(eventType, handler);
        }

        public void AddListener<T, U, V>(EMessageType eventType, Action<T, U, V> handler)
        {
            OnListenerAdding(eventType, handler);
        }

        public void AddListener<T, U, V, W>(EMessageType eventType, Action<T, U, V, W> handler)
        {
            OnListenerAdding(eventType, handler);
        }

        public void RemoveListener(EMessageType eventType, Action handler)
        {
            OnListenerRemoving(eventType, handler);
        }

        public void RemoveListener<T>(EMessageType eventType, Action<T> handler)
        {
            OnListenerRemoving(eventType, handler);
        }

        public void RemoveListener<T, U>(EMessageType eventType, Action<T, U> handler)
        {
            OnListenerRemoving(eventType, handler);
        }

        public void RemoveListener<T, U, V>(EMessageType eventType, Action<T, U, V> handler)
        {
            OnListenerRemoving(eventType, handler);
        }

        public void RemoveListener<T, U, V, W>(EMessageType eventType, Action<T, U, V, W> handler)
        {
            OnListenerRemoving(eventType, handler);
        }

        public void TriggerEvent(EMessageType eventType)
        {
            // Nothing runs when the handler is null; if one listener throws, the later ones in the
            // multicast are not called.
            GetHandler<Action>(eventType)?.Invoke();
        }

        public void TriggerEvent<T>(EMessageType eventType, T arg1)
        {
            GetHandler<Action<T>>(eventType)?.Invoke(arg1);
        }

        public void TriggerEvent<T, U>(EMessageType eventType, T arg1, U arg2)
        {
            GetHandler<Action<T, U>>(eventType)?.Invoke(arg1, arg2);
        }

        public void TriggerEvent<T, U, V>(EMessageType eventType, T arg1, U arg2, V arg3)
        {
            GetHandler<Action<T, U, V>>(eventType)?.Invoke(arg1, arg2, arg3);
        }

        public void TriggerEvent<T, U, V, W>(EMessageType eventType, T arg1, U arg2, V arg3, W arg4)
        {
            GetHandler<Action<T, U, V, W>>(eventType)?.Invoke(arg1, arg2, arg3, arg4);
        }
    }
}
