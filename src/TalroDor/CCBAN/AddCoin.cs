using System;
using UnityEngine;

namespace TalroDor.CCBAN
{
    /// <summary>
    /// A coin pickup: a ball touching it collects it, then it goes.
    /// </summary>
    public class AddCoin : MonoBehaviour, IHitableByBall
    {
        public event Action<AddCoin> OnCollision;

        private bool _isCollected;

        public void HitByBall(Ball ball)
        {
            if (_isCollected)
            {
                return;
            }
            _isCollected = true;
            OnCollision?.Invoke(this);
            Destroy(gameObject);
        }
    }
}
