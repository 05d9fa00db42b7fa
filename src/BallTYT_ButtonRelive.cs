/*
 * Paid revive button for the TYT mode, priced at ReliveData.reliveCoin times reliveTime. OnEnable
 * refreshes the price text, the balance text and whether the button can be pressed. A click opens
 * a confirmation tip; on confirm the coins are taken, the price doubles and GameMgrBall.Relive
 * runs.
 */
using GameCore;
using MiniGamesBall;
using UnityEngine;
using UnityEngine.UI;

public class BallTYT_ButtonRelive : MonoBehaviour
{
    public Text textContent;
    public Text textCoins;
    public GameObject spwanManagerObj;

    //广告视频
    Button buttonRelive;

    void Awake()
    {
        buttonRelive = GetComponent<Button>();
        buttonRelive.onClick.AddListener(ButtonRelive_OnClick);
    }
    private void ButtonRelive_OnClick()
    {
        GameMgrBall.Instance.tipUI.gameObject.SetActive(true);

        EventDispatcher.TriggerEvent<string, string, DelPositive, DelNegative>(EMessageType.ShowTip, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.Revive), ReliveData.reliveCoin * ReliveData.reliveTime + "(" + CoinEntity.Instance.coin + ")"), () =>
        {
            // The balance is checked again at confirm time, and the tip is closed only when the
            // charge goes through.
            if (CoinEntity.Instance.coin >= (ReliveData.reliveCoin * ReliveData.reliveTime))
            {
                CoinSystem.instance.SubCoin(ReliveData.reliveCoin * ReliveData.reliveTime);
                // The price doubles right after the charge and before Relive; with reliveCoin 50
                // and reliveTime 1, this revive costs 50 and the next one 100.
                ReliveData.reliveTime = ReliveData.reliveTime * 2;
                EventDispatcher.TriggerEvent(EMessageType.CloseTip);
                GameMgrBall.Instance.Relive();

            }
            else
            {
                EventDispatcher.TriggerEvent<string, string, DelPositive>(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips), LanguageDefine.Get(LanguageKey.LackCoin), null);
            }

        }, null);

    }

    void CheckCoin()
    {
        this.textContent.text = string.Format(LanguageDefine.Get(LanguageKey.Revive), ReliveData.reliveTime * ReliveData.reliveCoin);
        this.textCoins.text = string.Format("{0}", CoinEntity.Instance.coin);
        // The button is disabled when the balance is below the price, using the same comparison
        // the confirm callback repeats.
        if (CoinEntity.Instance.coin < (ReliveData.reliveTime * ReliveData.reliveCoin))
        {
            this.buttonRelive.interactable = false;
        }
        else
        {
            this.buttonRelive.interactable = true;

        }

    }
    void OnEnable()
    {
        CheckCoin();
    }
}
