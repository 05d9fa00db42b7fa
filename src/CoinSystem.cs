/*
 * Keeps the coin balance, a daily ad-click counter and per-game lock state, persisting them in
 * PlayerPrefs. Awake loads the unlock price table from the UnLockedGameCfg CSV and a default lock
 * table into static fields once. InitDataOnAwake then restores saved values into CoinEntity and
 * recomputes the locks from the stored GameId, firing an event per game. UnLocked and CheckCoin
 * read prices from the table, while AddCoin and SubCoin change the balance and save it after
 * running their callback.
 */
using CfgData;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinSystem : MonoBehaviour
{
    public static Dictionary<EGameId, bool> dicUnLockedGame;
    public static Dictionary<string, Dictionary<string, string>> dicUnLockedGameCfg;
    public static CoinSystem instance;
    private void Awake()
    {
        // Only the first CoinSystem to wake becomes instance; the static tables are shared and are
        // built only while still null.
        if (instance == null)
        {
            instance = this;
        }
        if (dicUnLockedGameCfg == null)
        {
            dicUnLockedGameCfg = new Dictionary<string, Dictionary<string, string>>();
            dicUnLockedGameCfg = CfgReader.LoadCfgDataFormCSV("UnLockedGameCfg");
        }
        if (dicUnLockedGame == null)
        {
            Dictionary<EGameId, bool> dicTemp = new Dictionary<EGameId, bool>();

            dicTemp.Add(EGameId.Jump, true);
            dicTemp.Add(EGameId.Tower, true);
            dicTemp.Add(EGameId.TYT, true);
            dicTemp.Add(EGameId.Game2048, false);
            dicTemp.Add(EGameId.Knife, false);
            dicTemp.Add(EGameId.Star, false);
            dicTemp.Add(EGameId.PuzzleBall, false);
            dicTemp.Add(EGameId.Snake, false);
            dicTemp.Add(EGameId.TQWZ, false);

            dicUnLockedGame = dicTemp;
        }

        InitDataOnAwake();

    }
    void InitDataOnAwake()
    {


        if (PlayerPrefs.HasKey("data"))
        {
            // Year, month and day are joined with separators, so 1/11 and 11/1 differ. Any
            // difference from the stored string resets the ad-click count to zero.
            string today = DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;

            if (today != PlayerPrefs.GetString("data"))
            {
                PlayerPrefs.SetString("data", today);

                PlayerPrefs.SetInt("AdsClickTimes", 0);
            }
        }
        else
        {
            PlayerPrefs.SetInt("AdsClickTimes", 0);

            PlayerPrefs.SetString("data", DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day);
        }

        CoinEntity.Instance.times = PlayerPrefs.GetInt("AdsClickTimes");

        if (PlayerPrefs.HasKey("Coin"))
        {
            CoinEntity.Instance.coin = PlayerPrefs.GetInt("Coin");
        }
        else
        {
            CoinEntity.Instance.coin = 0;
            PlayerPrefs.SetInt("Coin", 0);
        }

        // Without a saved GameId, 5 is used and saved.
        int gameId = 5;
        if (PlayerPrefs.HasKey("GameId"))
        {
            gameId = PlayerPrefs.GetInt("GameId");
        }
        else
        {

            PlayerPrefs.SetInt("GameId", gameId);
        }

        // Every id from 0 up to gameId is unlocked and the rest locked, overwriting the defaults
        // from Awake. With gameId 5 and nine entries, ids 0 to 5 fire UnLockedGame and ids 6 to 8
        // fire LockedGame.
        for (int i = 0; i < dicUnLockedGame.Count; i++)
        {
            if (i <= gameId)
            {
                EventDispatcher.TriggerEvent<EGameId>(GameCore.EMessageType.UnLockedGame, (EGameId)i);
                dicUnLockedGame[(EGameId)i] = true;
            }
            else
            {
                EventDispatcher.TriggerEvent<EGameId>(GameCore.EMessageType.LockedGame, (EGameId)i);

                dicUnLockedGame[(EGameId)i] = false;

            }

        }

    }

    public void UnLocked(EGameId eGameId)
    {
        if (dicUnLockedGame.ContainsKey(eGameId))
        {
            if (dicUnLockedGame[eGameId])
            {


            }
            else
            {

                // Prices are looked up by game id plus one in the Price column, so game id 3 reads
                // row 4.
                int price = int.Parse(CfgReader.ReadCfg("Price", (int)eGameId + 1, dicUnLockedGameCfg));

                // The unlock runs only inside SubCoin's callback, which fires only when the
                // balance covers the price. Storing this id as GameId means the next start also
                // unlocks every lower id.
                SubCoin(price, () =>
                {
                    dicUnLockedGame[eGameId] = true;
                    PlayerPrefs.SetInt("GameId", (int)eGameId);
                    EventDispatcher.TriggerEvent<EGameId>(GameCore.EMessageType.UnLockedGame, eGameId);

                });

            }

        }
        else
        {
            Debug.LogError("不存在" + eGameId);
        }
    }

    public bool IfUnLocked(EGameId eGameId)
    {
        // Reports only whether the id is a key in dicUnLockedGame; the stored lock flag is not
        // read.
        if (dicUnLockedGame.ContainsKey(eGameId))
        {

            return true;
        }
        else
        {
            Debug.LogError("不存在" + eGameId);
            return false;

        }
    }
    public void AddCoin(int value, DelAddCoin delAddCoin = null)
    {

        CoinEntity.Instance.coin = CoinEntity.Instance.coin + value;

        // The callback runs before the new balance is written to PlayerPrefs.
        if (delAddCoin != null)
        {
            delAddCoin();
        }
        PlayerPrefs.SetInt("Coin", CoinEntity.Instance.coin);

    }

    public void SubCoin(int value, DelSubCoin delSubCoin = null)
    {
        // With too few coins nothing changes and the callback is skipped, so the caller's
        // follow-up steps do not run.
        if (CoinEntity.Instance.coin >= value)
        {

            CoinEntity.Instance.coin = CoinEntity.Instance.coin - value;
            if (delSubCoin != null)
            {
                delSubCoin();
            }
            PlayerPrefs.SetInt("Coin", CoinEntity.Instance.coin);
        }
        else
        {
        }

    }

    public bool CheckCoin(EGameId eGameId)

    {
        int price = int.Parse(CfgReader.ReadCfg("Price", (int)eGameId + 1, dicUnLockedGameCfg));

        if (CoinEntity.Instance.coin >= price)
        {

            return true;
        }
        else
        {

            return false;
        }
    }
}
