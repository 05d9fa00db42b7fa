// Stand-in for the ad and analytics SDKs' C# side: GoogleMobileAds.Api, AdmobSDK (E_AdType, UMengSdk) and PolyAdsHelper.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>Holds the namespace; the game uses no Google Mobile Ads type.</summary>
    internal static class NamespaceHolder
    {
    }
}

namespace AdmobSDK.Ads
{
    /// <summary>Ad channels.</summary>
    public enum E_AdType
    {
        Vivo
    }
}

namespace AdmobSDK.UMeng
{
    /// <summary>UMeng analytics: scene changes are logged.</summary>
    public class UMengSdk
    {
        public void ChangeScene(string newScene, string oldScene)
        {
            Debug.Log("UMeng ChangeScene " + oldScene + " -> " + newScene);
        }
    }
}

/// <summary>Poly ads: banner and interstitial requests are logged and recorded in Calls.</summary>
public static class PolyAdsHelper
{
    public static readonly List<string> Calls = new List<string>();

    public static void ShowBanner()
    {
        Record("ShowBanner");
    }

    public static void HideBanner()
    {
        Record("HideBanner");
    }

    public static void ShowInterstitial()
    {
        Record("ShowInterstitial");
    }

    private static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("PolyAds " + call);
    }
}
