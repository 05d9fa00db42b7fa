/*
 * The star game's reward popup passes its window type to UIBase and loads its content from the
 * star package path.
 */
namespace MiniGamesStar
{
    /// <summary>
    /// 星星奖励弹窗
    /// </summary>
    public class UIReward : UIBase
    {
        public UIReward(E_UIType uiType)
            : base(uiType)
        {
        }

        public override string PackageResPath
        {
            get { return DefineGame.PackageResPath_Star; }
        }
    }
}
