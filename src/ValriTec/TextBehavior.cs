using UnityEngine;

namespace ValriTec
{
    public class TextBehavior : MonoBehaviour
    {
        public int points;
        public float upVelocity;

        // Use this for initialization
        private void Start()
        {
            gameObject.GetComponent<TextMesh>().text = string.Empty + points;

            //It seems we have to use ints, so as a fallback let's at least give a 2 point punch
            float punch = Mathf.Max(2, points / 80);

            iTween.PunchScale(gameObject, iTween.Hash("x", punch, "y", punch, "z", punch, "time", 2));
        }

        private void EndText()
        {
            Destroy(gameObject);
        }

        // Update is called once per frame
        private void Update()
        {
            // Moves by a fixed amount per frame, so the rise speed depends on the frame rate.
            transform.Translate(0f, upVelocity, 0f);
        }
    }
}
