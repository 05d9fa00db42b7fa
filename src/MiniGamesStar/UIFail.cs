/*
 * The star game's fail popup passes its window type to UIBase and loads its content from the star
 * package path.
 */
namespace MiniGamesStar
{
    /// <summary>
    /// 星星失败弹窗
    /// </summary>
    public class UIFail : UIBase
    {
        public UIFail(E_UIType uiType)
            : base(uiType)
        {
        }

        public override string PackageResPath
        {
            get { return DefineGame.PackageResPath_Star; }
        }
    }
}
