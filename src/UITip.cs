/*
 * FairyGUI tip window: on init it gets the tip label and animation, and in the hall scene it moves
 * the panel down to half the root height. ShowTip shows the window, restarts the animation with
 * the new text and hides it when the animation finishes.
 */
using GameCore;
using UnityEngine;
using FairyGUI;

public class UITip : UIBase {

    GTextField _labelTip;
    Transition _animTip;
    public UITip(E_UIType uiType) : base(uiType)
    {
        // The constructor sets Instance, so it refers to the most recently constructed UITip.
        Instance = this;
    }

    public override string PackageResPath
    {
        get
        {
            return "Star/UI";
        }
    }
    public static UITip Instance
    {
        get; private set;
    }

    protected override void OnMyInitUI()
    {
        if(SceneMgr.Instance.CurrentSceneType == E_SceneType.Hall)
        {
            contentPane.SetPosition(0, GRoot.inst.height*0.5f, 0);
        }
        _labelTip = contentPane.GetChild("LabelTip").asTextField;
        _animTip = contentPane.GetTransition("Anim_Tip");
    }


    public void ShowTip(string tip)
    {
        UIMgr.Instance.ShowUI(UIType);
        if (_animTip.playing)
        {
            _animTip.Stop();
        }
        _labelTip.text = tip;
        _animTip.Play(HideSelf);
    }

}
