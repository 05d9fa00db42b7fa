// Stand-in for Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes): an int kept XORed with a random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>An int held in memory as value XOR a key chosen at random for each stored value.</summary>
    public struct ObscuredInt
    {
        private int _key;
        private int _hidden;

        public static implicit operator ObscuredInt(int value)
        {
            ObscuredInt obscured;
            obscured._key = Random.Shared.Next(int.MinValue, int.MaxValue);
            obscured._hidden = value ^ obscured._key;
            return obscured;
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value._hidden ^ value._key;
        }

        public override string ToString()
        {
            return ((int)this).ToString();
        }
    }
}
