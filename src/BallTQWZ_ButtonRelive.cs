/*
 * Paid revive button for the TQWZ mode, priced at ReliveData.reliveCoin times reliveTime. The
 * price and the player's balance are shown each time the button is enabled. A click opens a
 * confirmation tip through EventDispatcher; on confirm the coins are taken, the tip closes and the
 * round replays, with the price doubled for next time.
 */
using TalroDor.CCBAN;
using GameCore;
using UnityEngine;
using UnityEngine.UI;

public class BallTQWZ_ButtonRelive : MonoBehaviour
{
    public GameObject uiPlayAgainPanel;

    //广告视频
    public GameObject canvas;
    private UIManager uiMgr;
    private Button buttonRelive;
    public Text textContent;
    public Text textCoins;



    void Awake()
    {
        buttonRelive = GetComponent<Button>();
        uiMgr = canvas.GetComponent<UIManager>();
        buttonRelive.onClick.AddListener(ButtonRelive_OnClick);

    }
    private void ButtonRelive_OnClick()
    {
        GameManager.instance.tipUI.gameObject.SetActive(true);

        // The message argument is the cost followed by the balance in brackets, e.g. a cost of 100
        // with 350 coins gives "100(350)".
        EventDispatcher.TriggerEvent<string, string, DelPositive, DelNegative>(EMessageType.ShowTip, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.Revive), ReliveData.reliveCoin * ReliveData.reliveTime + "(" + CoinEntity.Instance.coin + ")"), () =>
        {
            // The balance is checked again when the tip is confirmed; if it falls short, a
            // lack-of-coins dialog is shown and the tip is not closed.
            if (CoinEntity.Instance.coin >= (ReliveData.reliveCoin * ReliveData.reliveTime))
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

    void CheckCoin()
    {
        this.textContent.text = string.Format(LanguageDefine.Get(LanguageKey.Revive), ReliveData.reliveTime * ReliveData.reliveCoin);
        this.textCoins.text = string.Format("{0}", CoinEntity.Instance.coin);
        if (CoinEntity.Instance.coin < (ReliveData.reliveTime * ReliveData.reliveCoin))
        {
            this.buttonRelive.interactable = false;
        }
        else
        {
            this.buttonRelive.interactable = true;

        }

    }

    void Relive()
    {
        ReliveData.isBallTQWZRelive = true;
        // Doubling after the charge makes successive revives cost 100, 200, 400 when reliveCoin is
        // 100 and reliveTime starts at 1.
        ReliveData.reliveTime = ReliveData.reliveTime * 2;
        uiMgr.OnReplayButton();
    }

    private void OnEnable()
    {
        CheckCoin();
    }
}
