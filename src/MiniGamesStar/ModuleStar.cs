/*
 * Holds the star game's settings. The touch-twice mode lives in PlayerPrefs and is read again on
 * each get, while the audio switch writes through to the shared SoundMgr.Sound.
 */
using SeldeNex;
using UnityEngine;

namespace MiniGamesStar
{
    /// <summary>
    /// 星星游戏的设置和状态
    /// </summary>
    public class ModuleStar : Singleton<ModuleStar>
    {
        /// <summary>
        /// 点两次消除模式，保存在 PlayerPrefs 的 "Star_TouchTwice"
        /// </summary>
        public bool IsTouchTwiceMode
        {
            // Only a stored 1 counts as on, and a missing key reads as 0.
            get { return PlayerPrefs.GetInt("Star_TouchTwice", 0) == 1; }
        }

        /// <summary>
        /// 有一局可以继续
        /// </summary>
        public bool HasGame;

        public void SetOpenAudio(bool isOpen)
        {
            SoundMgr.Sound = isOpen;
        }

        public void SetTouchMode(bool isTouchTwice)
        {
            PlayerPrefs.SetInt("Star_TouchTwice", isTouchTwice ? 1 : 0);
        }
    }
}
