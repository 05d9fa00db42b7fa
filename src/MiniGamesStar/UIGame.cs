using FairyGUI;

namespace MiniGamesStar
{
    /// <summary>
    /// 星星游戏界面。弹窗打开时显示背景遮罩
    /// </summary>
    public class UIGame : UIBase
    {
        public static UIGame Instance { get; private set; }

        private GObject _bgMask;

        public UIGame(E_UIType uiType)
            : base(uiType)
        {
            Instance = this;
        }

        public override string PackageResPath
        {
            get { return DefineGame.PackageResPath_Star; }
        }

        protected override void OnMyInitUI()
        {
            _bgMask = contentPane.GetChild("BgMask");
            _bgMask.visible = false;
        }

        /// <summary>
        /// Nothing to show before the window has been opened once (its content is made then).
        /// </summary>
        public void ShowBgMask(bool isShow)
        {
            if (_bgMask != null)
            {
                _bgMask.visible = isShow;
            }
        }
    }
}
