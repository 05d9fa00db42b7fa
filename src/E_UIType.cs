/// <summary>
/// FairyGUI 界面类型。下划线后面的部分是包名：Star_Setting 对应 UI_Setting
/// </summary>
public enum E_UIType
{
    Tip,
    Star_Main,
    Star_Game,
    Star_Setting,
    Star_Reward,
    Star_Fail,
    Star_JiaYou,
}
