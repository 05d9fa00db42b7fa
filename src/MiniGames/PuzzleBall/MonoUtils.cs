/*
 * Holds the prefabs, sprites, tile data and hint paths set on a scene component, and exposes the
 * most recently awakened instance through a static field.
 */
using DG.Tweening;
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    public class MonoUtils : MonoBehaviour
    {
        public Tile tilePrefab;
        public TileHint tileHintPrefab;
        public TileHint tileHintPrefab2;
        public Sprite[] tileSprites;

        public TileP[] tilePs;
        public Sprite[] hintSprites;
        public Vector3Array[] hintPaths;

        public GameObject ballPrefab;
        public GameObject starPrefab;
        public static MonoUtils instance;

        private void Awake()
        {
            instance = this;
        }
    }
}
