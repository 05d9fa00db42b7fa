/*
 * Drives the level-select screen. On start it hides the tip and unlock panels, copies the
 * continue-play mode, world and level into the current selection, scrolls the list after the frame
 * ends, and polls the gift state every second. Gift timing is kept in PlayerPrefs as a file-time
 * string. The gift is available once that time has passed, and claiming it credits a random gem
 * count and moves the time forward. The back button stops sound and music and loads the hall scene
 * when a scene manager exists.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections;
using DG;

namespace MiniGames.PuzzleBall
{
    public class SelectLevelControler : BaseController
    {
        public Transform unlockLevelUI;
        public RectTransform scrollContent;                     //父节点         
        public RectTransform scrollRect;                        //scrollview自身大小  

        public Transform tipUI;
        public UnityEngine.UI.Button giftButton;
        public UnityEngine.UI.Text giftTimeText;
        public static SelectLevelControler instance;

        protected override void Start()
        {
            base.Start();
            instance = this;
            Utils.SetMusic(true);
         
            tipUI.gameObject.SetActive(false);
            unlockLevelUI.gameObject.SetActive(false);

            Prefs.currentMode = Prefs.continuePlayMode;
            Prefs.currentWorld = Prefs.continuePlayWorld;
            Prefs.currentLevel = Prefs.continuePlayLevel;
            StartCoroutine(UpdateGrid());

            InvokeRepeating("updateGiftStatus", 0, 1);
        }

        /// <summary>
        /// 滑动到当前解锁关卡位置
        /// </summary>
        IEnumerator UpdateGrid()    // uses to scroll to unlocked level...
        {
            yield return new WaitForEndOfFrame();   // image freezes while the swiping started at the beginning...
            // Each world takes 60 children in the list, so world 1 with unlocked level 5 gives
            // index 65, clamped to the last child.
            var index = Mathf.Clamp(Prefs.currentWorld * 60 + Prefs.unlockedLevel, 0, scrollContent.childCount - 1);
            Transform unlockedLevelTransform = scrollContent.GetChild(index);           //找到当前解锁关卡
            // Centres the level in the viewport, so a level at local y -500 in a 400-high view
            // gives 300.
            float newY = -unlockedLevelTransform.localPosition.y - scrollRect.rect.height / 2;
            newY = Mathf.Clamp(newY, 0, scrollContent.rect.height);
            scrollContent.localPosition = new Vector3(scrollContent.localPosition.x, newY, scrollContent.localPosition.z);		//滚动到解锁关卡
        }

        public void OnBackBtnClick()
        {
            Sound.instance.StopLooping();
            Music.instance.Stop();

            if (SceneMgr.Instance != null)
            {
                SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall, true);
            }
        }

        public static bool GiftAvalible
        {
            get
            {
                return RemendingTimeSpanForGift.TotalSeconds <= 0;
            }
        }

        public static TimeSpan RemendingTimeSpanForGift
        {
            get
            {
                return NextGiftTime - System.DateTime.Now;
            }
        }

        public static DateTime NextGiftTime
        {
            get
            {
                // With no saved value, the default is the current time, so the gift counts as
                // available on first run.
                return DateTime.FromFileTime(long.Parse(PlayerPrefs.GetString("PuzzleBall_LastBonusTime", DateTime.Now.ToFileTime() + string.Empty)));
            }
            set
            {
                PlayerPrefs.SetString("PuzzleBall_LastBonusTime", value.ToFileTime() + string.Empty);
            }
        }

        /// <summary>
        /// 礼物状态：可领取时按钮可点、倒计时隐藏，否则按钮不可点并显示剩余时间
        /// </summary>
        void updateGiftStatus()
        {
            bool available = GiftAvalible;
            giftButton.interactable = available;
            giftTimeText.gameObject.SetActive(!available);
            if (!available)
            {
                giftTimeText.text = RemendingTimeSpanForGift.ToString(@"hh\:mm\:ss");
            }
        }

        public void OnGiftClick()
        {
            Sound.instance.PlayButton(Sound.Button.Default);
            // Integer Random.Range excludes its upper bound, so the amount is 5 to 10.
            int amount = UnityEngine.Random.Range(5, 11);
            Toast.instance.ShowMessage(string.Format(I2.Loc.LocalizationManager.GetTranslation("星星通道/你获得了{0}个宝石"), amount), 1.5f);        
            CurrencyController.CreditBalance(amount);
            // 480 minutes puts the next gift eight hours away.
            NextGiftTime = DateTime.Now.AddMinutes(480);
        }
    }
}
