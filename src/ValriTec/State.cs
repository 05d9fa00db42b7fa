/*
 * A named state holding an onUpdate delegate; its private Update calls the delegate when one is
 * set.
 */
using UnityEngine;

namespace ValriTec
{
    public class State 
    {
        public SMDelegate onUpdate;

        public string name;

        public State(string name)
        {
            this.name = name;
        }

        void Update()
        {
            if (onUpdate != null)
            {
                onUpdate();
            }
        }
    }
}
