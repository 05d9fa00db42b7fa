/*
 * Base for end-of-game panels. Init runs once: it finds two buttons, score objects and labels by
 * child name, then calls OnInit for subclasses. Play-again goes to the virtual OnRestartBtnClick,
 * and home loads the hall scene. SetScore and GetOverHeadPercent default to doing nothing and "0";
 * two properties give localized texts.
 */
using MiniGamesStar;
using SeldeNex;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayAgainBase : MonoBehaviour
{
    protected GameObject _goScoreCurrent;
    protected GameObject _goScoreHigh;

    protected Text _labelScoreCurrent;
    protected Text _labelScoreHigh;
    protected Text _labelOverHead;
    protected Text _labelTips;

    private bool _hasInit;

    public void Init()
    {
        // The guard stops repeated Init calls from adding button listeners again.
        if (_hasInit)
        {
            return;
        }

        // 只有两个按钮 一个再玩一次 一个回到菜单


        UnityEngine.UI.Button _btnPlay = transform.Find("ButtonPlayAgain").GetComponent<UnityEngine.UI.Button>();
        // Each child name used here must exist under this transform, or the lookup chain throws.
        _btnPlay.onClick.AddListener(OnPlayBtnClick);

        UnityEngine.UI.Button _btnBackHome = transform.Find("ButtonHome").GetComponent<UnityEngine.UI.Button>();
        _btnBackHome.onClick.AddListener(OnBackHomeBtnClick);

        _goScoreCurrent = transform.Find("GoScoreCurrent").gameObject;
        _goScoreHigh = transform.Find("GoHighScore").gameObject;

        _labelScoreCurrent = transform.Find("TextScore").GetComponent<UnityEngine.UI.Text>();
        _labelScoreHigh = transform.Find("TextHighScore").GetComponent<UnityEngine.UI.Text>();
        _labelOverHead = transform.Find("TextOverHead").GetComponent<UnityEngine.UI.Text>();


        _labelTips = transform.Find("TextTips").GetComponent<UnityEngine.UI.Text>();
        // Subclasses get OnInit after every field above is set, so they can use the labels.
        OnInit();

        // The flag is set last, so if a lookup throws, the next Init call starts over.
        _hasInit = true;
    }



    protected void OnPlayBtnClick()
    {
        OnRestartBtnClick();
    }

    protected void OnBackHomeBtnClick()
    {
        if (SceneMgr.Instance != null)
        {
            SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall);
        }
    }

    // 响应输出界面初始化
    protected virtual void OnInit() { }

    // 响应输出界面
    protected virtual void OnRestartBtnClick() { }

    /// <summary>
    /// 设置成绩
    /// </summary>
    /// <param name="score"></param>
    public virtual void SetScore(int score)
    {
    }

    protected virtual string GetOverHeadPercent(int score)
    {
        return "0";
    }

    /// <summary>
    /// 历史最高得分:{0}
    /// </summary>
    protected string BestScoreStrFormat
    {
        get
        {
            // The translated text keeps a {0} placeholder for string.Format with the best score.
            return I2.Loc.LocalizationManager.GetTranslation("历史最高得分:{0}");
        }
    }
/// <summary>
/// 超越了小伙伴
/// </summary>
    protected string BeatPercentPeople
    {
        get
        {
            return I2.Loc.LocalizationManager.GetTranslation("超越了小伙伴");
        }
    }
}
