using System.Collections;
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    /// <summary>
    /// 棋盘。instance 是最后一个唤醒的
    /// </summary>
    public class Board : MonoBehaviour
    {
        public static Board instance;

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Lays the current level's hint path (MonoUtils.hintPaths[Prefs.currentLevel]) on the
        /// board, one TileHint per point, a tenth of a second apart. A level without a path shows
        /// nothing.
        /// </summary>
        public IEnumerator IESHowHint()
        {
            Vector3Array[] hintPaths = MonoUtils.instance.hintPaths;
            int level = Prefs.currentLevel;
            if (hintPaths == null || level < 0 || level >= hintPaths.Length || hintPaths[level] == null)
            {
                yield break;
            }
            foreach (Vector3 point in hintPaths[level].points)
            {
                TileHint hint = Instantiate(MonoUtils.instance.tileHintPrefab);
                hint.transform.SetParent(transform);
                hint.transform.localPosition = point;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
