/*
 * Static handle whose one method shows an AdsManager interstitial with no completion callback.
 */
using UnityEngine;

public class AdmobIntAds : MonoBehaviour
{
    public static AdmobIntAds instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowInterstitialAd()
    {
        BelteLio.Ads.AdsManager.Instance.ShowInterstitial(null);
    }
}
