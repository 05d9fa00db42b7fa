using System;
using UnityEngine;
using BelteLio.Ads;

public class IappAds : BaseAds
{
    class _PayListener : BaseListener
    {
        System.Action scucesCallBack;
        System.Action failedCallBack;
        public void SetCallBack(System.Action scucesCallBack, System.Action failedCallBack)
        {
            this.scucesCallBack = scucesCallBack;
            this.failedCallBack = failedCallBack;
        }
        public override void onEvent(string adtype, string eventName, string paramString)
        {
            if (eventName == "Sucess" && scucesCallBack != null)
            {
                scucesCallBack();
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



    protected override void SetPayCallBack(Action scucesCallBack, Action failedCallBack)
    {
        (PayListener as _PayListener).SetCallBack(scucesCallBack, failedCallBack);
    }
}
