/*
 * Credits gems by reading, adding to and rewriting one stored integer.
 */
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    /// <summary>
    /// 宝石余额，保存在 PlayerPrefs 的 "PuzzleBall_Gems"
    /// </summary>
    public static class CurrencyController
    {
        public static void CreditBalance(int amount)
        {
            // A missing key reads as 0, so the first credit sets the balance to amount.
            PlayerPrefs.SetInt("PuzzleBall_Gems", PlayerPrefs.GetInt("PuzzleBall_Gems") + amount);
        }
    }
}
