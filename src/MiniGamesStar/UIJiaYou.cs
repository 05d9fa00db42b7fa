/*
 * The star game's cheer popup passes its window type to UIBase and loads its content from the star
 * package path.
 */
namespace MiniGamesStar
{
    /// <summary>
    /// 星星加油弹窗
    /// </summary>
    public class UIJiaYou : UIBase
    {
        public UIJiaYou(E_UIType uiType)
            : base(uiType)
        {
        }

        public override string PackageResPath
        {
            get { return DefineGame.PackageResPath_Star; }
        }
    }
}
