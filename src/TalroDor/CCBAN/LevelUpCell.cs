/*
 * A cell that raises LevelUp with itself before running the base destroy logic.
 */
using System;

namespace TalroDor.CCBAN
{
    public class LevelUpCell : Cell
    {
        public Action<LevelUpCell> LevelUp;

        protected override void Destroy()
        {
            LevelUp?.Invoke(this);
            base.Destroy();
        }
    }
}
