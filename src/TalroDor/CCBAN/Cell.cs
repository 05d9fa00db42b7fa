using System;
using UnityEngine;

namespace TalroDor.CCBAN
{
    /// <summary>
    /// A brick: shows its count, each ball hit lowers it, and at 0 the brick goes.
    /// </summary>
    public class Cell : MonoBehaviour, IHitableByBall
    {
        [SerializeField]
        private TextMesh countText = null;

        [SerializeField]
        private SpriteRenderer sprite = null;

        /// <summary>
        /// Hits left. GameManager sets it before SetCount.
        /// </summary>
        public int _count;

        /// <summary>
        /// Raised with this cell when a ball's hit takes its count to 0, before it is destroyed.
        /// </summary>
        public event Action<IHitableByBall> OnDestroyedByBall;

        private Color[] _colors;
        private int _colorStep = 1;

        public void SetCount(int count)
        {
            _count = count;
            countText.text = count.ToString();
        }

        /// <summary>
        /// The color is colors[count / step], the last one for larger counts: with step 10, counts
        /// 1–9 take colors[0] and 10–19 colors[1]. It follows the count as hits lower it.
        /// </summary>
        public void SetColors(Color[] colors, int step)
        {
            _colors = colors;
            _colorStep = Mathf.Max(1, step);
            ShowColor();
        }

        private void ShowColor()
        {
            if (_colors == null || _colors.Length == 0)
            {
                return;
            }
            sprite.color = _colors[Mathf.Clamp(_count / _colorStep, 0, _colors.Length - 1)];
        }

        /// <summary>
        /// A cell already at 0 ignores further hits while it waits to be destroyed.
        /// </summary>
        public void HitByBall(Ball ball)
        {
            if (_count <= 0)
            {
                return;
            }
            SetCount(_count - 1);
            ShowColor();
            if (_count == 0)
            {
                Destroy();
            }
        }

        protected virtual void Destroy()
        {
            OnDestroyedByBall?.Invoke(this);
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
