/*
 * Declares an empty game state type with only a parameterless constructor.
 */
using UnityEngine;
using DG.Tweening;

namespace MiniGames.PuzzleBall
{
    public class GameState
    {
        public GameState() { }
    }
}
