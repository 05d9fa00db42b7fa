/*
 * An alternative BaseAds backend that declares its own listener types for pay and ad events. It
 * routes SetPayCallBack through a cast of PayListener to its nested _PayListener.
 */
using System;
using UnityEngine;
using BelteLio.Ads;

public class IappAds : BaseAds
{
    class _PayListener : BaseListener
    {
        System.Action successCallBack;
        System.Action failedCallBack;
        public void SetCallBack(System.Action successCallBack, System.Action failedCallBack)
        {
            this.successCallBack = successCallBack;
            this.failedCallBack = failedCallBack;
        }
        /// <summary>
        /// Success and failure callbacks stay set after firing, so a repeated "Sucess" or "Failed"
        /// event calls them again.
        /// </summary>
        public override void onEvent(string adtype, string eventName, string paramString)
        {
            if (eventName == "Sucess" && successCallBack != null)
            {
                successCallBack();
            }
            else if (eventName == "Failed" && failedCallBack != null)
            {
                failedCallBack();
            }
            else if (eventName == "CheckPay")
            {
                string[] data = paramString.Split('-');
            }
        }
    }

    class _BannerListener : BaseListener
    {
        /// <summary>
        /// Overrides the base routing entirely, so a banner listener of this type only logs and
        /// runs no callbacks.
        /// </summary>
        public override void onEvent(string adtype, string eventName, string paramString)
        {
            Debug.Log(adtype + "       eventName :" + eventName);
        }
    }
    class _InterstitialListener : BaseListener
    {
        public void onEvent(string adtype, string eventName, string paramString)
        {
            Debug.Log(adtype + "       eventName :" + eventName);
        }
    }
    class _VideoListener : BaseListener
    {
        public void onEvent(string adtype, string eventName, string paramString)
        {
            Debug.Log(adtype + "       eventName :" + eventName);
        }
    }



    /// <summary>
    /// The as-cast yields null unless PayListener is this file's _PayListener type, and then the
    /// call throws.
    /// </summary>
    protected override void SetPayCallBack(Action successCallBack, Action failedCallBack)
    {
        (PayListener as _PayListener).SetCallBack(successCallBack, failedCallBack);
    }
}
