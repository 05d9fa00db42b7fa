namespace TalroDor.CCBAN
{
    /// <summary>
    /// Anything a ball acts on when it touches it.
    /// </summary>
    public interface IHitableByBall
    {
        void HitByBall(Ball ball);
    }
}
