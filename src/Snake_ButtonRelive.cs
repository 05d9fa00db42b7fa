/*
 * Coin-paid revive button for the Snake game. It asks for confirmation through the shared tip
 * window and charges a cost that doubles after each revive. It then resumes the game, with the
 * score saved beforehand.
 */
using UnityEngine;
using UnityEngine.UI;
using GameCore;
using MiniGames.Snake2;

public class Snake_ButtonRelive : MonoBehaviour
{
    public Text textContent;
    public Text textCoins;
    public GameObject uiPlayAgainPanel;
    Button buttonRelive;

    void Awake()
    {
        buttonRelive = GetComponent<Button>();
        buttonRelive.onClick.AddListener(ButtonRelive_OnClick);
    }

    void ButtonRelive_OnClick()
    {
        // Activating the tip window first lets its Awake register the ShowTip listener and makes
        // it visible before the event fires.
        GameController.Instance.tipUI.gameObject.SetActive(true);
        EventDispatcher.TriggerEvent<string, string, DelPositive, DelNegative>(EMessageType.ShowTip, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.Revive), ReliveData.reliveCoin * ReliveData.reliveTime + "(" + CoinEntity.Instance.coin + ")"), () =>
        {
            // The balance is checked again at confirm time, because the button's enabled state was
            // only set when the panel was enabled.
            if (CoinEntity.Instance.coin >= ReliveData.reliveCoin * ReliveData.reliveTime)
            {
                CoinSystem.instance.SubCoin(ReliveData.reliveCoin * ReliveData.reliveTime, null);
                // The tip window is closed here since a non-null positive callback replaces the
                // default close.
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
        // Doubling makes each later revive cost more: with reliveCoin 50 and reliveTime 1, the
        // first revive costs 50, the next 100, then 200.
        ReliveData.reliveTime *= 2;
        ReliveData.isGameSnakeRelive = true;
        // The current score is saved in ReliveData alongside the relive flag before ContinueGame
        // is called.
        ReliveData.gameSnakeScore = ScoreManager.Instance.Score;
        GameController.Instance.ContinueGame();
        uiPlayAgainPanel.SetActive(false);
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
