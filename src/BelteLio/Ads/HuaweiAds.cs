/*
 * Supplies the purchase handling for the BaseAds backend that AdsManager creates. A pay listener
 * subclass receives native pay events and forwards them to the callbacks last set through
 * BaseAds.Pay or SetCheckPayOffine. Ad channels keep the default BaseListener from BaseAds,
 * because only CreatePayListener is overridden.
 */
using BelteLio.Ads;
using UnityEngine;
using System;

namespace BelteLio.Ads
{
    public class HuaweiAds : BaseAds
    {
        class _PayListener : BaseListener
        {
            System.Action successCallBack;
            System.Action failedCallBack;
            System.Action<string[]> checkCallBack;
            public void SetCheckCallBack(System.Action<string[]> checkCallBack)
            {
                this.checkCallBack = checkCallBack;
            }
            public void SetCallBack(System.Action successCallBack, System.Action failedCallBack)
            {
                this.successCallBack = successCallBack;
                this.failedCallBack = failedCallBack;
            }
            /// <summary>
            /// Unlike BaseListener, the success and failure callbacks stay set after firing, so a
            /// repeated event calls them again. AdsManager's paired ids make such a repeat find no
            /// entry.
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
                    // Splits on '-', so "a-b" gives {"a","b"}. The handler is deferred to
                    // AdsManager's next Update through a one-off id and reads checkCallBack when
                    // it runs, not when the event arrives. AdsManager.Instance must already be
                    // set.
                    string[] data = paramString.Split('-');
                    int id = AdsManager.Instance.CreateCallBackID(
                        () =>
                        {
                            if (checkCallBack != null)
                            {
                                checkCallBack(data);
                            }
                        }
                    );
                    AdsManager.Instance.commonds.Enqueue(id);
                }
            }
        }

        class _BannerListener : IListener
        {
            public void onEvent(string adtype, string eventName, string paramString)
            {
                if (eventName == "onAdClose")
                {

                }
            }
        }
        class _InterstitialListener : IListener
        {
            public void onEvent(string adtype, string eventName, string paramString)
            {
            }
        }
        class _VideoListener : IListener
        {
            public void onEvent(string adtype, string eventName, string paramString)
            {
            }
        }



        protected override BaseListener CreatePayListener()
        {
            return new _PayListener();
        }

        /// <summary>
        /// The as-cast only works because CreatePayListener above returns _PayListener; with any
        /// other type it yields null and the call throws.
        /// </summary>
        protected override void SetPayCallBack(Action successCallBack, Action failedCallBack)
        {
            (PayListener as _PayListener).SetCallBack(successCallBack, failedCallBack);
        }

        public override void SetCheckPayOffine(Action<string[]> callBack)
        {
            (PayListener as _PayListener).SetCheckCallBack(callBack);
        }
    }


}
