/*
 * Lazily created shared holder for the coin balance and the daily ad-click count, which CoinSystem
 * fills and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinEntity
{
    private static CoinEntity instance;
    public static CoinEntity Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CoinEntity();

            }
            return instance;
        }
    }

    public int coin;
    public int times;
}
