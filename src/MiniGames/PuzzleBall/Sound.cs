/*
 * Plays one-shot button clips and stops a looping source through a static instance set in Awake.
 * Button sounds follow the global SoundMgr.Sound switch, but stopping the loop does not.
 */
using SeldeNex;
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    /// <summary>
    /// 音效。instance 是最后一个唤醒的
    /// </summary>
    public class Sound : MonoBehaviour
    {
        public enum Button
        {
            Default,
        }

        public static Sound instance;

        public AudioSource audioSource;
        /// <summary>
        /// 循环播放的音效
        /// </summary>
        public AudioSource loopAudioSource;
        /// <summary>
        /// One clip per Button value, in enum order.
        /// </summary>
        public AudioClip[] buttonClips;

        private void Awake()
        {
            instance = this;
        }

        public void PlayButton(Button type)
        {
            // The enum value is the array index, so Default, which is 0, plays buttonClips[0].
            int index = (int)type;
            // Nothing plays if sound is off, the source or clips are unset, or the index is past
            // the array's end.
            if (SoundMgr.Sound && audioSource != null && buttonClips != null && index < buttonClips.Length)
            {
                audioSource.PlayOneShot(buttonClips[index]);
            }
        }

        public void StopLooping()
        {
            if (loopAudioSource != null)
            {
                loopAudioSource.Stop();
            }
        }
    }
}
