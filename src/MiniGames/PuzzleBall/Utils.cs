/*
 * Saves the music switch as 1 or 0, then applies it to the current Music instance if there is one.
 */
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    public static class Utils
    {
        /// <summary>
        /// 背景音乐开关，保存在 PlayerPrefs 的 "PuzzleBall_Music"，并让 Music 播放或停止
        /// </summary>
        public static void SetMusic(bool isOn)
        {
            PlayerPrefs.SetInt("PuzzleBall_Music", isOn ? 1 : 0);
            // The setting is saved even when no Music has woken yet.
            if (Music.instance == null)
            {
                return;
            }
            if (isOn)
            {
                Music.instance.Play();
            }
            else
            {
                Music.instance.Stop();
            }
        }
    }
}
