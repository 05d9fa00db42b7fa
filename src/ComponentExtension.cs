using UnityEngine;

public static class ComponentExtension
{
    /// <summary>
    /// T on the child at path ("" is the component's own object), added there when missing. Null
    /// when there is no child at path.
    /// </summary>
    public static T GetOrAddComponent<T>(this Component component, string path) where T : Component
    {
        Transform target = string.IsNullOrEmpty(path) ? component.transform : component.transform.Find(path);
        if (target == null)
        {
            DebugUtil.Error("找不到子对象：" + path);
            return null;
        }
        T result = target.GetComponent<T>();
        if (result == null)
        {
            result = target.gameObject.AddComponent<T>();
        }
        return result;
    }
}
