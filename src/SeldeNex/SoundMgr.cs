/*
 * A stored 1 means on and a missing key defaults to on, while any other stored value reads as off.
 */
using UnityEngine;

namespace SeldeNex
{
    /// <summary>
    /// 音效开关，保存在 PlayerPrefs 的 "Sound"，默认打开
    /// </summary>
    public class SoundMgr : MonoBehaviour
    {
        public static bool Sound
        {
            get { return PlayerPrefs.GetInt("Sound", 1) == 1; }
            set { PlayerPrefs.SetInt("Sound", value ? 1 : 0); }
        }
    }
}
