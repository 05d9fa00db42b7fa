using UnityEngine;

/// <summary>
/// 普通签到标记
/// </summary>
public class NormalSign : MonoBehaviour
{
}
