/*
 * Base class for FairyGUI windows. The constructor turns the E_UIType into a package name and
 * loads that package; OnInit builds the full-screen ComMain pane and then calls the subclass hook.
 * ShowAnim and HideAnim scale the pane with a bounce, and in the Star scene they toggle the game's
 * background mask.
 */
using DG.Tweening;
using FairyGUI;
using System;
using UnityEngine;

public abstract class UIBase : Window
{
    public UIBase(E_UIType uiType)
    {
        // The part after the first underscore is used, or the whole name if there is none.
        // Star_Setting becomes "UI_Setting", Tip becomes "UI_Tip", and A_B_C would become "UI_B".
        var prefix = uiType.ToString();
        var splits = prefix.Split('_');
        if (splits.Length > 1)
        {
            prefix = splits[1];
        }
        PackageName = "UI_" + prefix;

        UIType = uiType;

        // PackageResPath is an abstract property read inside the base constructor, so overrides
        // must not rely on fields the derived constructor sets.
        UIPackage.AddPackage(string.Format("{0}/{1}", PackageResPath, PackageName));
    }

    /// <summary>
    /// UI资源所在目录
    /// </summary>
    public abstract string PackageResPath { get; }

    /// <summary>
    /// 包名
    /// </summary>
    public string PackageName { get; protected set; }

    /// <summary>
    /// 对象名
    /// </summary>
    public E_UIType UIType { get; protected set; }

    /// <summary>
    /// 进入界面
    /// </summary>
    protected virtual void OnMyInitUI() { }

    /// <summary>
    /// FairyGUI的初始化
    /// </summary>
    protected override void OnInit()
    {
        // Every package must export a component named ComMain.
        contentPane = UIPackage.CreateObject(PackageName, "ComMain").asCom;
        contentPane.SetSize(GRoot.inst.width, GRoot.inst.height);
        contentPane.MakeFullScreen();
        // The centered pivot makes the scale tweens grow and shrink from the middle.
        contentPane.SetPivot(0.5f, 0.5f);
        OnMyInitUI();
    }

    public void HideSelf()
    {
        UIMgr.Instance.HideUI(UIType);
    }

    public void ShowAnim()
    {
        // Starts from zero scale. The four steps take 0.13+0.1+0.1+0.1 = 0.43 s, overshooting to
        // 1.02×1.08 before settling at 1.
        contentPane.SetScale(0, 0);

        if(SceneMgr.Instance.CurrentSceneType==E_SceneType.Star)
        {
            MiniGamesStar.UIGame.Instance.ShowBgMask(true);
        }
        
        DOTween.Sequence()
            .Append(contentPane.TweenScale(new Vector2(1.02f, 1.08f), 0.13f))
            .Append(contentPane.TweenScale(new Vector2(1.00f, 0.975f), 0.1f))
            .Append(contentPane.TweenScale(new Vector2(1f, 1.008f), 0.1f))
            .Append(contentPane.TweenScale(Vector2.one, 0.1f));
    }

    public void HideAnim(Action callBack = null)
    {
        // 0.22 s in total. HideSelf runs before callBack, so the callback sees this window already
        // hidden.
        DOTween.Sequence()
            .Append(contentPane.TweenScale(new Vector2(1f, 1.04f), 0.12f))
            .Append(contentPane.TweenScale(Vector2.zero, 0.1f))
            .AppendCallback(() =>
            {
                HideSelf();
                if (SceneMgr.Instance.CurrentSceneType == E_SceneType.Star)
                {
                    MiniGamesStar.UIGame.Instance.ShowBgMask(false);
                }

                if (callBack != null)
                {
                    callBack();
                }
            });
    }
}
