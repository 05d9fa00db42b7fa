/*
 * Defines a level asset that stores its mode, board size, move target, tile map and hint path
 * points as a ScriptableObject.
 */
using UnityEngine;
using DG.Tweening;

namespace MiniGames.PuzzleBall
{
    [System.Serializable]
    public class Level : ScriptableObject
    {
        public enum LevelMode
        {
            Classic = 0, Star = 1
        }

        public LevelMode mode;

        public int size = 4;
        public int targetMove;
        public TileP[] maps;
        public Vector3[] hintPath;
    }
}
