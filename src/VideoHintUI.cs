/*
 * Hint panel whose return button hides the panel's own GameObject; btnReturn must be assigned
 * before Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoHintUI : MonoBehaviour
{
    public Text centText;
    public Text playText;
    public Text ReturnText;

    public Button btnReturn;

    private void Awake()
    {
        btnReturn.onClick.AddListener(() => { this.gameObject.SetActive(false); });
    }
}
