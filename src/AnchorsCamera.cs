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
            float reatio = (float)Screen.width / (float)Screen.height;

            if (reatio > 2.0f)
            {
            }
        }
    }
}
