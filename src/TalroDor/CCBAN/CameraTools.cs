using UnityEngine;

namespace TalroDor.CCBAN
{
    public static class CameraTools
    {
        /// <summary>
        /// The part of the world the main camera shows, from the screen's bottom-left to its
        /// top-right corner.
        /// </summary>
        public static Rect GetScreenRect()
        {
            Camera camera = Camera.main;
            Vector3 bottomLeft = camera.ScreenToWorldPoint(new Vector3(0, 0, 0));
            Vector3 topRight = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
            return new Rect(bottomLeft.x, bottomLeft.y, topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
        }
    }
}
