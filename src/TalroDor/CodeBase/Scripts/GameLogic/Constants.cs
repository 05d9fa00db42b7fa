namespace TalroDor.CodeBase.Scripts.GameLogic
{
    public static class Constants
    {
        /// <summary>
        /// Tag of objects the player may touch without losing (pickups).
        /// </summary>
        public const string PICKABLE_TAG = "Pickable";
    }
}
