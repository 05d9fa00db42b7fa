/*
 * Turns left-mouse input into world-space swipe events for any subscriber. A press records the
 * start point; while the button is held and on release, the offset is measured from the start
 * point.
 */
using System;
using UnityEngine;

namespace TalroDor.CCBAN
{
    public class InputManager : MonoBehaviour
    {
        public static event Action<Vector3> OnSwipeStarted;
        public static event Action<Vector3> OnSwipe;
        public static event Action<Vector3> OnSwipeEnded;

        private Vector3 startPosition;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                startPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                OnSwipeStarted?.Invoke(startPosition);
            }

            else

            if (Input.GetMouseButton(0))
            {
                Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The sign is start minus current, so dragging right yields a leftward vector.
                Vector3 swipe = startPosition - position;
                OnSwipe?.Invoke(swipe);
            }

            else

            if (Input.GetMouseButtonUp(0))
            {
                Vector3 endPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 swipe = startPosition - endPosition;
                OnSwipeEnded?.Invoke(swipe);
            }
        }
    }
}
