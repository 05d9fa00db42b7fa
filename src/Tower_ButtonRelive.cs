/*
 * Coin-paid revive button for the Tower game. It confirms through the tip window and charges
 * reliveCoin times reliveTime. On success it revives through the Tower GameManager, shows the
 * counter text and hides the play-again panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GameCore;

public class Tower_ButtonRelive : MonoBehaviour
{
    public Text textCoins;
    public Text textContent;
    public Text counterText;
    Button buttonRelive;
    public Transform uiPlayAgainPanel;

    void Awake()
    {
        buttonRelive = GetComponent<Button>();
        buttonRelive.onClick.AddListener(ButtonRelive_OnClick);
    }

    void ButtonRelive_OnClick()
    {
        MiniGames.Tower.GameManager.Instance.tipUI.gameObject.SetActive(true);
        // The tip window is activated first so its Awake has registered the listener. The cost
        // shown is followed by the current balance in parentheses.
        EventDispatcher.TriggerEvent<string, string, DelPositive, DelNegative>(EMessageType.ShowTip, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.Revive), ReliveData.reliveCoin * ReliveData.reliveTime + "(" + CoinEntity.Instance.coin + ")"), () =>
        {
            // The balance is checked again on confirm; if it is short, a single-button dialog
            // reports the lack of coins.
            if (CoinEntity.Instance.coin >= ReliveData.reliveCoin * ReliveData.reliveTime)
            {
                CoinSystem.instance.SubCoin(ReliveData.reliveCoin * ReliveData.reliveTime, null);
                EventDispatcher.TriggerEvent(EMessageType.CloseTip);
                Relive();
            }
            else
            {
                EventDispatcher.TriggerEvent<string, string, DelPositive>(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips), LanguageDefine.Get(LanguageKey.LackCoin), null);
            }
        }, null);
    }

    void Relive()
    {
        // Doubling happens before reviving, so the next offer shows twice the price. ReliveData is
        // static and shared, so the doubled cost also applies to the Snake revive button.
        ReliveData.reliveTime *= 2;
        MiniGames.Tower.GameManager.Instance.OnReliveButton();
        counterText.gameObject.SetActive(true);
        uiPlayAgainPanel.gameObject.SetActive(false);
    }

    void CheckCoin()
    {
        textContent.text = string.Format(LanguageDefine.Get(LanguageKey.Revive), ReliveData.reliveTime * ReliveData.reliveCoin);
        textCoins.text = string.Format("{0}", CoinEntity.Instance.coin);
        if (CoinEntity.Instance.coin < ReliveData.reliveTime * ReliveData.reliveCoin)
        {
            buttonRelive.interactable = false;
        }
        else
        {
            buttonRelive.interactable = true;
        }
    }

    void OnEnable()
    {
        CheckCoin();
    }
}
