using System;
using UnityEngine;

namespace TalroDor.CCBAN
{
    /// <summary>
    /// A shot: flies straight at Speed along Direction (a unit vector, the player's aim), hits what
    /// it touches, and reports OnFinishedUse once it leaves the screen.
    /// </summary>
    public class Ball : MonoBehaviour
    {
        public Vector3 Direction { get; set; }
        public float Speed { get; set; }
        public Action<Ball> OnFinishedUse;

        private bool _isFinished;

        /// <summary>
        /// Readies a pooled ball for a new flight.
        /// </summary>
        public void Reset()
        {
            _isFinished = false;
        }

        private void Update()
        {
            if (_isFinished)
            {
                return;
            }
            transform.position += Direction * (Speed * Time.deltaTime);

            if (!CameraTools.GetScreenRect().Contains(transform.position))
            {
                _isFinished = true;
                OnFinishedUse?.Invoke(this);
            }
        }

        /// <summary>
        /// The ball flies on after a hit, so it can hit several things on its way.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (_isFinished)
            {
                return;
            }
            IHitableByBall target = other.GetComponent<IHitableByBall>();
            if (target != null)
            {
                target.HitByBall(this);
            }
        }
    }
}
