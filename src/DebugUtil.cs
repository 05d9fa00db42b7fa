using UnityEngine;

/// <summary>
/// 日志输出，转到 Debug
/// </summary>
public static class DebugUtil
{
    /// <summary>
    /// isImportant marks messages the callers want seen; every message is written either way.
    /// </summary>
    public static void Info(string msg, bool isImportant = false)
    {
        Debug.Log(msg);
    }

    public static void Error(string msg, bool isImportant = false)
    {
        Debug.LogError(msg);
    }
}
