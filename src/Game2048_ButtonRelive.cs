/*
 * Handles the revive paid with coins in 2048. The price is ReliveData.reliveCoin times
 * ReliveData.reliveTime, and reliveTime doubles after each paid revive: with reliveCoin 50 and
 * reliveTime starting at 1, the price runs 50, 100, 200. Clicking opens a confirmation tip.
 * Confirming checks the balance again, takes the coins and reloads Game2048 as a revive; if coins
 * are short, a lack-of-coins dialog appears instead.
 */
using UnityEngine;
using UnityEngine.UI;
using GameCore;

public class Game2048_ButtonRelive : MonoBehaviour
{
    public Text textContent;
    public Text textCoins;

    GameMgr2048 mgr2048;
    public GameObject gameManager;

    Button buttonRelive;
    void Awake()
    {
        mgr2048 = gameManager.GetComponent<GameMgr2048>();
        buttonRelive = GetComponent<Button>();
        buttonRelive.onClick.AddListener(OnLoadLevel);
    }

    public void OnLoadLevel()
    {
        GameMgr2048.instance.tipUI.gameObject.SetActive(true);
        // The single format argument joins the price and the current balance; a price of 100 with
        // 250 coins gives "100(250)". The cancel callback is null.
        EventDispatcher.TriggerEvent<string, string, DelPositive, DelNegative>(EMessageType.ShowTip, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.Revive),
        ReliveData.reliveCoin * ReliveData.reliveTime + "(" + CoinEntity.Instance.coin + ")"), () =>
        {
            // The balance is checked again when the player confirms, not only when the button was
            // enabled.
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
    void CheckCoin()
    {
        textContent.text = string.Format(LanguageDefine.Get(LanguageKey.Revive), ReliveData.reliveTime * ReliveData.reliveCoin);
        textCoins.text = string.Format("{0}", CoinEntity.Instance.coin);
        // Runs on every enable, so the button is disabled whenever the balance is below the
        // current price.
        if (CoinEntity.Instance.coin < ReliveData.reliveTime * ReliveData.reliveCoin)
        {
            buttonRelive.interactable = false;
        }
        else
        {
            buttonRelive.interactable = true;
        }
    }
    void Relive()
    {
        if (SceneMgr.Instance != null)
        {
            // Doubling happens only on the path where the scene manager exists and the reload
            // starts.
            ReliveData.reliveTime *= 2;
            ReliveData.isGame2048Relive = true;
            mgr2048.SaveTotalScore();
            SceneMgr.Instance.LoadSceneAsync("Game2048", true);
        }
        else
        {
            DebugUtil.Error("从_Init场景启动");
        }
    }

    void OnEnable()
    {
        CheckCoin();
    }
}
