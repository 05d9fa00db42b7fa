/*
 * Caches the object's RectTransform on Awake and, each frame, computes the screen's
 * width-to-height ratio and compares it with 2.0.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnchorsCamera : MonoBehaviour
{
    protected RectTransform Self = null;
    void Awake()
    {
        Self = GetComponent<RectTransform>();
    }
    protected virtual void Update()
    {
        if (Self != null)
        {
            float ratio = (float)Screen.width / (float)Screen.height;

            if (ratio > 2.0f)
            {
            }
        }
    }
}
