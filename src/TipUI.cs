/*
 * Shared modal window driven entirely by EventDispatcher messages. ShowTip shows a two-button
 * prompt, ShowDialog shows a single Confirm button, CloseTip hides the window, and
 * InitTipButtonText relabels the buttons. Each show call first strips old button listeners and
 * then wires in the supplied callbacks; a null callback makes that button close the window.
 * ShowTip also records the window in GameMgr.Instance.WindowLists, and CloseTip removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GameCore;

public class TipUI : MonoBehaviour
{
    private Text textTitle;
    private Text textContent;
    private Button buttonPositive;
    private Button buttonNegative;
    private Button buttonConfirm;

    void Awake()
    {
        InitUIOnAwake();
        InitListenerOnAwake();
    }

    void InitUIOnAwake()
    {
        // Children are found by fixed paths under Panel. If one is renamed, Find returns null and
        // the GetComponent call throws during Awake.
        textTitle = transform.Find("Panel/TextTitle").GetComponent<Text>();
        textContent = transform.Find("Panel/TextContent").GetComponent<Text>();
        buttonPositive = transform.Find("Panel/ButtonPositive").GetComponent<Button>();
        buttonNegative = transform.Find("Panel/ButtonNegative").GetComponent<Button>();
        buttonConfirm = transform.Find("Panel/ButtonConfirm").GetComponent<Button>();
    }

    void InitListenerOnAwake()
    {
        // Listeners are added in Awake, so the window must have been active at least once before
        // these messages are sent. This is why callers activate it first.
        EventDispatcher.AddListener<string, string>(EMessageType.InitTipButtonText, InitTipButtonText);
        EventDispatcher.AddListener<string, string, DelPositive, DelNegative>(EMessageType.ShowTip, ShowTip);
        EventDispatcher.AddListener<string, string, DelPositive>(EMessageType.ShowDialog, ShowDialog);
        EventDispatcher.AddListener(EMessageType.CloseTip, CloseTip);
    }

    /// <summary>
    /// Hiding the window resets its texts to placeholders and drops every button listener, so the
    /// next show starts clean. Button labels set by InitTipButtonText are not reset.
    /// </summary>
    void OnDisable()
    {
        textTitle.text = "提示";
        textContent.text = "内容";

        buttonPositive.onClick.RemoveAllListeners();
        buttonNegative.onClick.RemoveAllListeners();
        buttonConfirm.onClick.RemoveAllListeners();
    }

    void InitTipButtonText(string posBtnText, string negBtnText)
    {
        // The true argument includes inactive children, so the labels also reach buttons that are
        // currently hidden.
        buttonPositive.GetComponentInChildren<Text>(true).text = posBtnText;
        buttonConfirm.GetComponentInChildren<Text>(true).text = posBtnText;
        buttonNegative.GetComponentInChildren<Text>(true).text = negBtnText;
    }

    void ShowDialog(string title, string content, DelPositive positive = null)
    {
        // Confirm is cleared too, so a click runs only this dialog's callback.
        buttonPositive.onClick.RemoveAllListeners();
        buttonNegative.onClick.RemoveAllListeners();
        buttonConfirm.onClick.RemoveAllListeners();

        buttonPositive.gameObject.SetActive(false);
        buttonNegative.gameObject.SetActive(false);
        buttonConfirm.gameObject.SetActive(true);

        textTitle.text = title;
        textContent.text = content;

        buttonConfirm.onClick.AddListener(() =>
        {
            if (positive != null)
            {
                positive();
            }
            else
            {
                CloseTip();
            }
        });
    }

    void ShowTip(string title, string content, DelPositive positive = null, DelNegative negative = null)
    {
        // The Confirm button is not cleared here, but it is hidden, so stale listeners on it
        // cannot fire before ShowDialog clears them.
        buttonPositive.onClick.RemoveAllListeners();
        buttonNegative.onClick.RemoveAllListeners();

        buttonPositive.gameObject.SetActive(true);
        buttonNegative.gameObject.SetActive(true);
        buttonConfirm.gameObject.SetActive(false);

        textTitle.text = title;
        textContent.text = content;

        // A non-null callback replaces closing, so it must close the window itself if that is
        // wanted.
        buttonPositive.onClick.AddListener(() =>
        {
            if (positive != null)
            {
                positive();
            }
            else
            {
                CloseTip();
            }
        });
        buttonNegative.onClick.AddListener(() =>
        {
            if (negative != null)
            {
                negative();
            }
            else
            {
                CloseTip();
            }
        });

        // Only ShowTip adds to WindowLists; CloseTip removes every copy in both cases, and
        // removing a missing item is a no-op.
        GameMgr.Instance.WindowLists.Add(gameObject);
    }

    /// <summary>
    /// Deactivating the window also triggers OnDisable, which clears the button listeners.
    /// </summary>
    void CloseTip()
    {
        gameObject.SetActive(false);
        GameMgr.Instance.WindowLists.RemoveAll(window => window == gameObject);
    }

    void OnDestroy()
    {
        // All four listeners go, so a destroyed window receives no more events.
        EventDispatcher.RemoveListener<string, string>(EMessageType.InitTipButtonText, InitTipButtonText);
        EventDispatcher.RemoveListener<string, string, DelPositive, DelNegative>(EMessageType.ShowTip, ShowTip);
        EventDispatcher.RemoveListener<string, string, DelPositive>(EMessageType.ShowDialog, ShowDialog);
        EventDispatcher.RemoveListener(EMessageType.CloseTip, CloseTip);
    }
}
