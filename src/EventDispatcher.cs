/*
 * Exposes one shared EventController through static methods, so any script can add, remove and
 * raise listeners keyed by EMessageType without holding a reference to it. Each method passes its
 * arguments on unchanged. The overloads for zero to four arguments differ only in the delegate
 * type they pass. Because the controller is static, a listener added by one scene object stays
 * registered until it is removed or Cleanup runs, so components pair AddListener in setup with
 * RemoveListener in OnDestroy.
 */
using System.Collections.Generic;
using System;
using GameCore;

/// <summary>
/// 事件调度器
/// </summary>
public class EventDispatcher
{
    /// <summary>
    /// Created once, when the class is first used, and never replaced, so every caller shares the
    /// same listener table.
    /// </summary>
    static EventController _eventController = new EventController();

    /// <summary>
    /// 路由表
    /// </summary>
    public static Dictionary<EMessageType, Delegate> TheRouter
    {
        // Nothing is wrapped here: callers get whatever object the controller's TheRouter returns.
        get { return _eventController.TheRouter; }
    }

    /// <summary>
    /// 清空
    /// </summary>
    public static void Cleanup()
    {
        // Drops the listeners for every message type at once, including those of objects that are
        // still alive; those objects get no more events until they register again.
        _eventController.ClearAllListener();
    }

    /// <summary>
    /// 添加服务器监听函数
    /// </summary>
    public static void AddListener(EMessageType eventType, Action handler)
    {
        _eventController.AddListener(eventType, handler);
    }
    public static void AddListener<T>(EMessageType eventType, Action<T> handler)
    {
        _eventController.AddListener<T>(eventType, handler);
    }
    public static void AddListener<T, U>(EMessageType eventType, Action<T, U> handler)
    {
        _eventController.AddListener<T, U>(eventType, handler);
    }
    public static void AddListener<T, U, V>(EMessageType eventType, Action<T, U, V> handler)
    {
        _eventController.AddListener<T, U, V>(eventType, handler);
    }
    public static void AddListener<T, U, V, W>(EMessageType eventType, Action<T, U, V, W> handler)
    {
        _eventController.AddListener<T, U, V, W>(eventType, handler);
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    public static void RemoveListener(EMessageType eventType, Action handler)
    {
        _eventController.RemoveListener(eventType, handler);
    }
    public static void RemoveListener<T>(EMessageType eventType, Action<T> handler)
    {
        _eventController.RemoveListener<T>(eventType, handler);
    }
    public static void RemoveListener<T, U>(EMessageType eventType, Action<T, U> handler)
    {
        _eventController.RemoveListener<T, U>(eventType, handler);
    }
    public static void RemoveListener<T, U, V>(EMessageType eventType, Action<T, U, V> handler)
    {
        _eventController.RemoveListener<T, U, V>(eventType, handler);
    }
    public static void RemoveListener<T, U, V, W>(EMessageType eventType, Action<T, U, V, W> handler)
    {
        _eventController.RemoveListener<T, U, V, W>(eventType, handler);
    }

    /// <summary>
    /// 触发事件
    /// </summary>
    public static void TriggerEvent(EMessageType eventType)
    {
        _eventController.TriggerEvent(eventType);
    }
    /// <summary>
    /// Type arguments are inferred from the values passed unless given explicitly, as the relive
    /// buttons do for four arguments, and those types are what reach the controller along with the
    /// message type.
    /// </summary>
    public static void TriggerEvent<T>(EMessageType eventType, T arg1)
    {
        _eventController.TriggerEvent(eventType, arg1);
    }
    public static void TriggerEvent<T, U>(EMessageType eventType, T arg1, U arg2)
    {
        _eventController.TriggerEvent(eventType, arg1, arg2);
    }
    public static void TriggerEvent<T, U, V>(EMessageType eventType, T arg1, U arg2, V arg3)
    {
        _eventController.TriggerEvent(eventType, arg1, arg2, arg3);
    }
    public static void TriggerEvent<T, U, V, W>(EMessageType eventType, T arg1, U arg2, V arg3, W arg4)
    {
        _eventController.TriggerEvent(eventType, arg1, arg2, arg3, arg4);
    }
}
