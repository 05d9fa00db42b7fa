using DG.Tweening;
using UnityEngine;

namespace TalroDor.Utils
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Puts the transform at from, then tweens its world position to to over duration seconds
        /// of game time.
        /// </summary>
        public static Tweener DOMove(this Transform transform, Vector3 from, Vector3 to, float duration)
        {
            transform.position = from;
            return transform.DOMove(to, duration);
        }
    }
}
