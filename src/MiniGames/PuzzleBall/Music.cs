/*
 * Holds the background-music AudioSource behind a static instance, which Utils.SetMusic uses to
 * start or stop the music.
 */
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    /// <summary>
    /// 背景音乐。instance 是最后一个唤醒的
    /// </summary>
    public class Music : MonoBehaviour
    {
        public static Music instance;

        public AudioSource audioSource;

        private void Awake()
        {
            instance = this;
        }

        public void Play()
        {
            // With no source assigned, Play and Stop do nothing.
            if (audioSource != null)
            {
                audioSource.Play();
            }
        }

        public void Stop()
        {
            if (audioSource != null)
            {
                audioSource.Stop();
            }
        }
    }
}
