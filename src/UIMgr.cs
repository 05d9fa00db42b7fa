/*
 * Holds UIBase windows keyed by E_UIType. PreLoadUI empties the table and creates the Tip window;
 * PreLoadUI_Star adds the Star windows, and DisposeUI_Star removes them along with their packages.
 * ShowUI and HideUI look a window up and only log an error when it is missing.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SeldeNex;

public class UIMgr : MonoBehaviour
{
    public static UIMgr Instance { get; private set; }

    Dictionary<E_UIType, UIBase> _dicUI;

    public UIMgr()
    {
        const int initCapacity = 7;
        _dicUI = new Dictionary<E_UIType, UIBase>(initCapacity);
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 预加载所有界面（main是用于主界面）
    /// </summary>
    public void PreLoadUI()
    {
        DisposeAllUI();

        // Dictionary.Add throws on a duplicate key; the DisposeAllUI call above empties the table
        // first.
        _dicUI.Add(E_UIType.Tip, new UITip(E_UIType.Tip));
    }

    /// <summary>
    /// 后期加载
    /// </summary>
    public void PreLoadUI_Star()
    {
        // Nothing is cleared here, so a second call without DisposeUI_Star throws on the first
        // duplicate key.
        _dicUI.Add(E_UIType.Star_Main, new MiniGamesStar.UIMain(E_UIType.Star_Main));
        _dicUI.Add(E_UIType.Star_Game, new MiniGamesStar.UIGame(E_UIType.Star_Game));
        _dicUI.Add(E_UIType.Star_Setting, new MiniGamesStar.UISetting(E_UIType.Star_Setting));
        _dicUI.Add(E_UIType.Star_Reward, new MiniGamesStar.UIReward(E_UIType.Star_Reward));
        _dicUI.Add(E_UIType.Star_Fail, new MiniGamesStar.UIFail(E_UIType.Star_Fail));
        _dicUI.Add(E_UIType.Star_JiaYou, new MiniGamesStar.UIJiaYou(E_UIType.Star_JiaYou));
    }

    public void DisposeUI_Star()
    {
        DisposeUI(E_UIType.Star_Main);
        DisposeUI(E_UIType.Star_Game);
        DisposeUI(E_UIType.Star_Setting);
        DisposeUI(E_UIType.Star_Reward);
        DisposeUI(E_UIType.Star_Fail);
        DisposeUI(E_UIType.Star_JiaYou);

    }

    void DisposeUI(E_UIType type)
    {
        if (_dicUI.ContainsKey(type))
        {
            if (_dicUI[type] != null)
            {
                _dicUI[type].Dispose();
                // The package is unloaded by the window's own PackageName after the window is
                // disposed.
                UIPackage.RemovePackage(_dicUI[type].PackageName);
            }

            // The entry is removed even when its value is null.
            _dicUI.Remove(type);
        }
    }

    public void DisposeAllUI()
    {
        if (_dicUI.Count <= 0)
            return;
        DebugUtil.Info("销毁所有UI", true);

        foreach (KeyValuePair<E_UIType, UIBase> dw in _dicUI)
        {
            // Unlike DisposeUI, this leaves the windows' packages registered.
            dw.Value.Dispose();
        }
        _dicUI.Clear();
    }

    public void ShowUI(E_UIType uiType)
    {
        UIBase uiBase = null;
        if (_dicUI.TryGetValue(uiType, out uiBase))
        {
            uiBase.Show();
        }
        else
        {
            DebugUtil.Error("UI没有预加载，uitype = " + uiType, true);
        }
    }

    public void HideUI(E_UIType uiType)
    {
        UIBase uiBase = null;
        if (_dicUI.TryGetValue(uiType, out uiBase))
        {
            uiBase.Hide();
        }
        else
        {
            DebugUtil.Error("UI没有预加载，uitype = " + uiType, true);
        }
    }
}
