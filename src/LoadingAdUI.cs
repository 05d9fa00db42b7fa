/*
 * Holds a loading-ad panel. Awake finds its progress image and time text by child name, and public
 * delegates hold the failure, positive and negative callbacks. Disabling the panel zeroes the
 * elapsed time and the progress fill.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate void LoadingAdFailed(string str);
public delegate void DelPositive();
public delegate void DelNegative();
public delegate void DelDestroy();

public class LoadingAdUI : MonoBehaviour
{
    /// <summary>
    /// 加载广告超时的时间
    /// </summary>
    public float limitTime;
    /// <summary>
    /// 加载的进度
    /// </summary>
    private Image imageProgress;
    /// <summary>
    /// 时间
    /// </summary>
    private float time;
    /// <summary>
    /// 时间文本
    /// </summary>
    private Text textTime;
    /// <summary>
    /// 当加载广告失败时执行
    /// </summary>
    public LoadingAdFailed loadingAdFailed;
    /// <summary>
    /// 正面
    /// </summary>
    public DelPositive delPostive;
    /// <summary>
    /// 负面
    /// </summary>
    public DelNegative delNegative;
    public NormalSign normalSign;

    void Awake()
    {
        InitUIOnAwake();
        InitDataOnAwake();
        InitListenerOnAwake();
    }
    private void InitUIOnAwake()
    {
        // Both children must exist directly under this object, with these names and components. If
        // either is missing, Awake throws before the data and listener steps run.
        imageProgress = transform.Find("ImageProgress").GetComponent<Image>();
        textTime = transform.Find("TextTime").GetComponent<Text>();
    }
    private void InitDataOnAwake()
    {

    }
    private void InitListenerOnAwake()
    {

    }

    private void Update()
    {
    }

    private void OnDisable()
    {
        // This makes the next showing of the panel start again from empty progress.
        time = 0;
        imageProgress.fillAmount = 0f;
    }
}
