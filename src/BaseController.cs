using UnityEngine;

/// <summary>
/// 场景控制器基类
/// </summary>
public class BaseController : MonoBehaviour
{
    protected virtual void Start()
    {
    }
}
