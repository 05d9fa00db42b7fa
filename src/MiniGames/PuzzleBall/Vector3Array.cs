/*
 * A serializable class that holds one hint route as an array of points.
 */
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    /// <summary>
    /// 一关的提示路线
    /// </summary>
    [System.Serializable]
    public class Vector3Array
    {
        public Vector3[] points;
    }
}
