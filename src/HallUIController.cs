/*
 * Sets up the game-hall screen. Each EGameId is mapped to its launch button, found by path under
 * the scroll view; the screen shows the coin count and listens for coin and unlock events. Awake
 * finds the UI, builds the map and sets up listeners in that order, because the unlock pass walks
 * the map; it then adds a CoinSystem component to the same object. Each mapped button is unlocked
 * and set to start its game through the hall's item click. Games named in AdsManager's hidden list
 * also have their buttons deactivated.
 */
using GameCore;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelteLio.Ads;

public class HallUIController : MonoBehaviour
{
    private Button buttonStore;

    public Text textCoin;

    private Dictionary<EGameId, Button> dicGameButton;

    void Awake()
    {
        InitUIOnAwake();
        InitDataOnAwake();
        InitListenerOnAwake();
        this.gameObject.AddComponent<CoinSystem>();
    }

    void InitDataOnAwake()
    {
        // Every path must exist under this transform: Find returns null for a missing child, and
        // the GetComponent call on that null throws, which stops Awake.
        this.dicGameButton = new Dictionary<EGameId, Button>(){
            {EGameId.Jump,transform.Find("Scroll View/Viewport/Content/ButtonJump").GetComponent<Button>()},
            {EGameId.Tower,transform.Find("Scroll View/Viewport/Content/ButtonTower").GetComponent<Button>()},
            {EGameId.TYT,transform.Find("Scroll View/Viewport/Content/ButtonTYT").GetComponent<Button>()},
            {EGameId.Game2048,transform.Find("Scroll View/Viewport/Content/ButtonGame2048").GetComponent<Button>()},
            {EGameId.Knife,transform.Find("Scroll View/Viewport/Content/ButtonKnife").GetComponent<Button>()},
            {EGameId.Star,transform.Find("Scroll View/Viewport/Content/ButtonStar").GetComponent<Button>()},
            {EGameId.PuzzleBall,transform.Find("Scroll View/Viewport/Content/ButtonPuzzleBall").GetComponent<Button>()},
            {EGameId.Snake,transform.Find("Scroll View/Viewport/Content/ButtonSnake").GetComponent<Button>()},
            {EGameId.TQWZ,transform.Find("Scroll View/Viewport/Content/ButtonTQWZ").GetComponent<Button>()},
        };
    }
    void InitUIOnAwake()
    {
        this.buttonStore = transform.Find("Scroll View/ButtonStore").GetComponent<Button>();
    }
    void InitListenerOnAwake()
    {
        // Method groups are used so that OnDestroy can remove equal delegates; two delegates for
        // the same method on the same object compare equal.
        EventDispatcher.AddListener(EMessageType.InitCoin, InitCoin);
        EventDispatcher.AddListener<EGameId>(EMessageType.UnLockedGame, UnLockedGame);
        UnLockAllGame();
    }
    void OnEnable()
    {
        // Refreshes the coin text each time the hall becomes active, in addition to updates pushed
        // by InitCoin events.
        InitCoin();
    }
    void OnDestroy()
    {
        EventDispatcher.RemoveListener(EMessageType.InitCoin, InitCoin);
        EventDispatcher.RemoveListener<EGameId>(EMessageType.UnLockedGame, UnLockedGame);
    }
    void InitCoin()
    {
        textCoin.text = string.Empty + CoinEntity.Instance.coin;
    }

    void UnLockedGame(EGameId eGameId)
    {
        if (this.dicGameButton.ContainsKey(eGameId))
        {
            // Unlocking means a full white tint and a hidden child named ImageLock; an id with no
            // button only logs an error.
            this.dicGameButton[eGameId].image.color = new Color(1, 1, 1, 1);
            this.dicGameButton[eGameId].transform.Find("ImageLock").gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError("不存在" + eGameId);
        }
    }
    void UnLockAllGame()
    {
        foreach (var item in this.dicGameButton)
        {
            // The enum name is both the string checked against the hidden list and the one passed
            // to the hall, so all three must use the same spelling.
            if (AdsManager.Instance.HideGameNames.Contains(item.Key.ToString()))
            {
                item.Value.gameObject.SetActive(false);
            }
            // In C# 5 and later the foreach variable is new on each pass, so each lambda opens its
            // own game and not the last one in the loop.
            item.Value.onClick.AddListener(() => { MiniGamesHall.UIHall.instance.OnItemClick(item.Key.ToString()); });

            item.Value.image.color = new Color(1, 1, 1, 1);
            item.Value.transform.Find("ImageLock").gameObject.SetActive(false);
        }
    }

}
