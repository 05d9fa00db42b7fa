/*
 * Settings popup for the Star game. Showing it plays the open animation, pauses the match and
 * syncs the sound and click-mode controls with the current state. Hiding it unpauses the match.
 * Close and main-menu both play the hide animation; main-menu then swaps the game UI for the main
 * UI.
 */
using FairyGUI;
using SeldeNex;

namespace MiniGamesStar
{
    public class UISetting : UIBase
    {
        private Controller _controllerSound;
        private GButton _btnModeClickOne;
        private GButton _btnModeClickTwo;

        public UISetting(E_UIType uiType)
            : base(uiType)
        {
        }

        public override string PackageResPath
        {
            get { return DefineGame.PackageResPath_Star; }
        }

        protected override void OnShown()
        {
            ShowAnim();
            // The pause flag stays set only while this panel is shown; OnHide clears it.
            MatchMgr.IsPauseMatch = true;
            ShowSoundSetting();
            ShowClickMode();
        }

        protected override void OnHide()
        {
            MatchMgr.IsPauseMatch = false;
        }

        /// <summary>
        /// UIBase.OnInit calls this after contentPane is created, so the child lookups below have a
        /// pane to search.
        /// </summary>
        protected override void OnMyInitUI()
        {
            contentPane.GetChild("BtnClose").onClick.Add(OnBtnCloseClick);

            var btnMainMenu = contentPane.GetChild("BtnMainMenu").asButton;
            btnMainMenu.title = I2.Loc.LocalizationManager.GetTranslation("飞刀手/主界面");
            btnMainMenu.onClick.Add(OnBtnBackMainMenuClick);

            var btnSound = contentPane.GetChild("BtnSound").asButton;
            // Controller c1 is switched between pages "open" and "close" by ShowSoundSetting.
            _controllerSound = btnSound.GetController("c1");
            btnSound.onClick.Add(OnBtnOpenSoundClick);

            _btnModeClickOne = contentPane.GetChild("BtnClickModeOne").asButton;
            _btnModeClickOne.onClick.Add(OnModeOneClick);
            _btnModeClickTwo = contentPane.GetChild("BtnClickModeTwo").asButton;
            _btnModeClickTwo.onClick.Add(OnModeTwoClick);
        }

        private void ShowSoundSetting()
        {
            if (SoundMgr.Sound)
            {
                _controllerSound.SetSelectedPage("open");
            }
            else
            {
                _controllerSound.SetSelectedPage("close");
            }
        }

        private void ShowClickMode()
        {
            // The two buttons are kept mutually exclusive from one flag: false selects mode one,
            // true selects mode two.
            _btnModeClickOne.selected = !ModuleStar.Instance.IsTouchTwiceMode;
            _btnModeClickTwo.selected = ModuleStar.Instance.IsTouchTwiceMode;
        }

        private void OnBtnCloseClick()
        {
            HideAnim();
        }

        private void OnBtnBackMainMenuClick()
        {
            // BackMainMenu runs as the hide callback, after the animation ends and this panel has
            // hidden itself.
            HideAnim(BackMainMenu);
        }

        private void BackMainMenu()
        {
            MatchMgr.Instance.ShowOrHideStar(false);
            ModuleStar.Instance.HasGame = true;
            UIMgr.Instance.HideUI(E_UIType.Star_Game);
            UIMgr.Instance.ShowUI(E_UIType.Star_Main);
        }

        private void OnBtnOpenSoundClick()
        {
            // Passes the opposite of the current state, then re-reads SoundMgr.Sound to redraw the
            // controller.
            ModuleStar.Instance.SetOpenAudio(!SoundMgr.Sound);
            ShowSoundSetting();
        }

        private void OnModeOneClick()
        {
            ModuleStar.Instance.SetTouchMode(false);
            ShowClickMode();
            // Any pending two-touch selection is cleared after every mode click, even if the mode
            // did not change.
            TouchMgr.Instance.ClearSelectTwoMode();

        }

        private void OnModeTwoClick()
        {
            ModuleStar.Instance.SetTouchMode(true);
            ShowClickMode();
            TouchMgr.Instance.ClearSelectTwoMode();
        }
    }
}
