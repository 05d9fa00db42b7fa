/*
 * The star game's main window passes its window type to UIBase and loads its content from the star
 * package path.
 */
namespace MiniGamesStar
{
    /// <summary>
    /// 星星主界面
    /// </summary>
    public class UIMain : UIBase
    {
        public UIMain(E_UIType uiType)
            : base(uiType)
        {
        }

        public override string PackageResPath
        {
            get { return DefineGame.PackageResPath_Star; }
        }
    }
}
