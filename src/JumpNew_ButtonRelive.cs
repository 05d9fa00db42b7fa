/*
 * Handles the revive paid with coins in the Jump game. It uses the same price rule as the 2048
 * button, ReliveData.reliveCoin times ReliveData.reliveTime, but revives in place: after paying,
 * the player parent moves back above its last position and the game manager resumes. reliveTime is
 * a shared static that doubles after each paid revive, so paying here also raises the price the
 * other relive button shows.
 */
using UnityEngine;
using UnityEngine.UI;
using GameCore;


public class JumpNew_ButtonRelive : MonoBehaviour
{
    public Transform uiPlayerAgainPanel;
    public Transform playerParent;
    Button buttonRelive;
    public Text textContent;
    public Text textCoins;

    void Awake()
    {
        buttonRelive = GetComponent<Button>();
        buttonRelive.onClick.AddListener(ButtonRelive_OnClick);
    }

    void ButtonRelive_OnClick()
    {
        MiniGamesJump.GameMgr.Instance.tipUI.gameObject.SetActive(true);
        // Payment happens in the confirm callback; no action is passed for cancel.
        EventDispatcher.TriggerEvent<string, string, DelPositive, DelNegative>(EMessageType.ShowTip, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.Revive),
        ReliveData.reliveCoin * ReliveData.reliveTime + "(" + CoinEntity.Instance.coin + ")"), () =>
        {
            // Checked again against the balance at the moment of confirming, apart from the button
            // state set in CheckCoin.
            if (CoinEntity.Instance.coin >= ReliveData.reliveCoin * ReliveData.reliveTime)
            {
                CoinSystem.instance.SubCoin(ReliveData.reliveCoin * ReliveData.reliveTime);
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
        // Doubles the price before moving the player: with reliveCoin 50, reliveTime going from 2
        // to 4 raises the price from 100 to 200 coins.
        ReliveData.reliveTime *= 2;
        float x = MiniGamesJump.JumpPlayer.beforePos.x;
        float y = 5;
        float z = MiniGamesJump.JumpPlayer.beforePos.z;
        playerParent.localPosition = new Vector3(x, y, z);
        playerParent.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);
        MiniGamesJump.GameMgr.Instance.ReLive();
        uiPlayerAgainPanel.gameObject.SetActive(false);
    }
    void CheckCoin()
    {
        textContent.text = string.Format(LanguageDefine.Get(LanguageKey.Revive), ReliveData.reliveTime * ReliveData.reliveCoin);
        textCoins.text = string.Format("{0}", CoinEntity.Instance.coin);
        // Runs on every enable, so the button matches the balance at the moment the panel opens.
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
