/*
 * On Awake, instantiates the assigned game manager prefab and names the clone after the prefab, or
 * logs a message when no prefab is assigned.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    float time = 0; //计时的时间
    private bool isLoad = false;
    public int interval = 5;
    // 游戏管理器预制体
    public GameObject GameManagerPrefab;
    void Awake()
    {// 检查游戏管理器对象是否存在
        if (GameManagerPrefab != null)
        {
            // 创建游戏管理器对象
            GameObject gm = Instantiate(GameManagerPrefab);
            // 给游戏管理器对象赋一个名字
            gm.name = GameManagerPrefab.name;
        }
        else
        {
            // 打印信息
            Debug.Log("游戏管理器对象为空");
        }
        
    }
    void Start()
    {

    }
}
