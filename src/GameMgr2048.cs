/*
 * Keeps the latest awakened 2048 manager in a static field and, on request, copies its total score
 * into ReliveData.
 */
using UnityEngine;

/// <summary>
/// 2048 的管理器：复活时把总分交给 ReliveData，重新加载的场景从那里接着算
/// </summary>
public class GameMgr2048 : MonoBehaviour
{
    public static GameMgr2048 instance;

    public Transform tipUI;

    /// <summary>
    /// 本局总分
    /// </summary>
    public float totalScore;

    void Awake()
    {
        instance = this;
    }

    public void SaveTotalScore()
    {
        ReliveData.game2048Score = totalScore;
    }
}
