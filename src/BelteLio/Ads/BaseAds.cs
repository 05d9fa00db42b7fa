/*
 * Bridges the game to the Android activity through Unity's Java interop. Most methods call a
 * like-named method on the current UnityPlayer activity and keep the matching BaseListener's
 * callbacks in step. Each channel (pay, banner, interstitial, video, full video) gets one
 * listener, created lazily through a virtual factory so subclasses can substitute their own. That
 * listener is wrapped in a ListenerProxy when the channel is created natively. Load and Show
 * methods only store callbacks on the listener around the native call, and results come back
 * through the proxy.
 */
using System;
using UnityEngine;

namespace BelteLio.Ads
{
    public abstract class BaseAds
    {
        AndroidJavaClass jc;
        AndroidJavaObject activity;

        /// <summary>
        /// Looks up the Unity player's current activity once. Every later call goes to that same
        /// activity object.
        /// </summary>
        public BaseAds()
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        /// <summary>
        /// Each query is a synchronous call into the activity, so the answer reflects native state
        /// at that moment.
        /// </summary>
        public bool IsInterstitialLoaded
        {
            get
            {
                return activity.Call<bool>("IsInterstitialLoaded");
            }
        }

        public bool IsVideoLoaded
        {
            get
            {
                return activity.Call<bool>("IsVideoLoaded");
            }
        }

        public bool IsFullVideoLoaded
        {
            get
            {
                return activity.Call<bool>("IsFullVideoLoaded");
            }
        }

        public void JumpLeisureSubject()
        {
            activity.Call("JumpLeisureSubject");
        }


        #region Pay
        /// <summary>
        /// Made on first access through the overridable factory and reused afterwards. The same
        /// instance backs the proxy given to CreatePay and the later callback assignments.
        /// </summary>
        public BaseListener PayListener
        {
            get
            {
                if (_payListener == null)
                {
                    _payListener = CreatePayListener();
                }
                return _payListener;
            }
        }
        BaseListener _payListener;
        protected virtual BaseListener CreatePayListener()
        {
            return new BaseListener();
        }

        /// <summary>
        /// Hands the native side a proxy around PayListener, which receives purchase and CheckPay
        /// events.
        /// </summary>
        public void CreatePay()
        {
            activity.Call("CreatePay", new ListenerProxy(PayListener));
        }

        /// <summary>
        /// Does nothing by default. HuaweiAds overrides it to store the handler for CheckPay
        /// events.
        /// </summary>
        public virtual void SetCheckPayOffine(System.Action<string[]> callBack)
        {

        }

        /// <summary>
        /// Subclasses decide where a purchase's success and failure callbacks live, usually on
        /// their own pay listener.
        /// </summary>
        protected abstract void SetPayCallBack(System.Action successCallBack, System.Action failedCallBack);

        /// <summary>
        /// Sends the price, description and title to doPay as strings, then passes the callbacks to
        /// SetPayCallBack.
        /// </summary>
        protected void Pay(string amount, string desc, string title, System.Action successCallBack, System.Action failedCallBack)
        {
            activity.Call("doPay", amount, desc, title);

            SetPayCallBack(successCallBack, failedCallBack);
        }


        /// <summary>
        /// The twelve levels differ only in the price string ("0.01" here, "1" for levels 2 to 12)
        /// and the numbered description and title. They are virtual, so a subclass can reroute any
        /// level.
        /// </summary>
        public virtual void PayLevel_1(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("0.01", "商品描述1", "商品名称1", successCallBack, failedCallBack);
        }

        public virtual void PayLevel_2(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述2", "商品名称2", successCallBack, failedCallBack);
        }

        public virtual void PayLevel_3(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述3", "商品名称3", successCallBack, failedCallBack);
        }

        public virtual void PayLevel_4(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述4", "商品名称4", successCallBack, failedCallBack);
        }

        public virtual void PayLevel_5(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述5", "商品名称5", successCallBack, failedCallBack);
        }

        public virtual void PayLevel_6(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述6", "商品名称6", successCallBack, failedCallBack);
        }

        public virtual void PayLevel_7(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述7", "商品名称7", successCallBack, failedCallBack);
        }

        public virtual void PayLevel_8(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述8", "商品名称8", successCallBack, failedCallBack);
        }

        public virtual void PayLevel_9(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述9", "商品名称9", successCallBack, failedCallBack);
        }

        public virtual void PayLevel_10(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述10", "商品名称10", successCallBack, failedCallBack);
        }

        public virtual void PayLevel_11(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述11", "商品名称11", successCallBack, failedCallBack);
        }

        public virtual void PayLevel_12(System.Action successCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述12", "商品名称12", successCallBack, failedCallBack);
        }
        #endregion




        #region Banner
        public BaseListener BannerListener
        {
            get
            {
                if (_bannerListener == null)
                {
                    _bannerListener = CreateBannerListener();
                }
                return _bannerListener;
            }
        }
        BaseListener _bannerListener;
        /// <summary>
        /// Overridable factory; HuaweiAds keeps this default, so banner events use BaseListener's
        /// routing.
        /// </summary>
        protected virtual BaseListener CreateBannerListener()
        {
            return new BaseListener();
        }

        /// <summary>
        /// The same BannerListener instance is wrapped here and later given its callbacks by
        /// LoadBanner.
        /// </summary>
        public void CreateBanner(string bannerid)
        {
            activity.Call("CreateBanner", new ListenerProxy(BannerListener), bannerid);

        }
        /// <summary>
        /// Replaces the listener's Error and Close callbacks before the load. BaseListener does not
        /// clear these after they fire, so they stay live until the next load replaces them.
        /// </summary>
        public virtual void LoadBanner(System.Action errorCloseCallBack, System.Action closeCallBack)
        {
            BannerListener.ErrorCallBack = errorCloseCallBack;
            BannerListener.CloseCallBack = closeCallBack;
            activity.Call("LoadBanner");
        }
        public virtual void ShowBanner()
        {
            Debug.LogError(" base ads   ShowBanner");
            activity.Call("ShowBanner");
        }

        public virtual void CloseBanner()
        {
            activity.Call("CloseBanner");
        }
        #endregion

        #region Interstitial
        public BaseListener InterstitialListener
        {
            get
            {
                if (_interstitialListener == null)
                {
                    _interstitialListener = CreateInterstitialListener();
                }
                return _interstitialListener;
            }
        }
        BaseListener _interstitialListener;
        protected virtual BaseListener CreateInterstitialListener()
        {
            return new BaseListener();
        }

        public virtual void CreateInterstitial(string interid)
        {
            activity.Call("CreateInterstitial", new ListenerProxy(InterstitialListener), interid);
        }

        public virtual void LoadInterstitial(System.Action errorCloseCallBack, System.Action closeCallBack)
        {
            InterstitialListener.ErrorCallBack = errorCloseCallBack;
            InterstitialListener.CloseCallBack = closeCallBack;
            activity.Call("LoadInterstitial");
        }

        /// <summary>
        /// FinishedCallBack fires once and is then cleared by BaseListener. Passing null clears any
        /// callback left over from an earlier show.
        /// </summary>
        public virtual void ShowInterstitial(Action callBack)
        {
            Debug.LogError(" ShowInterstitial ");
            InterstitialListener.FinishedCallBack = callBack;
            activity.Call("ShowInterstitial");
        }
        public virtual void CloseInterstitial()
        {
            activity.Call("CloseInterstitial");
        }

        #endregion

        #region Video

        public virtual void CreateVideo(string videoid)
        {
            activity.Call("CreateVideo", new ListenerProxy(VideoListener), videoid);
        }
        public BaseListener VideoListener
        {
            get
            {
                if (_videoListener == null)
                {
                    _videoListener = CreateVideoListenerListener();
                }
                return _videoListener;
            }
        }
        BaseListener _videoListener;
        protected virtual BaseListener CreateVideoListenerListener()
        {
            return new BaseListener();
        }
        public virtual void LoadVideo(System.Action errorCloseCallBack, System.Action closeCallBack)
        {
            VideoListener.ErrorCallBack = errorCloseCallBack;
            VideoListener.CloseCallBack = closeCallBack;
            activity.Call("LoadVideo");
        }
        /// <summary>
        /// A reward of "true" fires actionReward. Any other reward value, or a close reported as
        /// "VIDEO", fires failedReward. Each is cleared after it fires.
        /// </summary>
        public virtual void ShowVideo(System.Action actionReward, System.Action failedReward)
        {
            Debug.LogError(" ShowVideo ");
            VideoListener.SucessCallBack = actionReward;
            VideoListener.FailedCallBack = failedReward;
            activity.Call("ShowVideo");
        }
        public virtual void CloseVideo()
        {
            activity.Call("CloseVideo");
        }

        #endregion

        #region FullVideo

        public virtual void CreateFullVideo()
        {
            activity.Call("CreateFullVideo", new ListenerProxy(FullVideoListener));
        }
        public BaseListener FullVideoListener
        {
            get
            {
                if (_fullvideoListener == null)
                {
                    _fullvideoListener = CreateFullVideoListenerListener();
                }
                return _fullvideoListener;
            }
        }
        BaseListener _fullvideoListener;
        protected virtual BaseListener CreateFullVideoListenerListener()
        {
            return new BaseListener();
        }
        /// <summary>
        /// Unlike the other Load methods, this requests the native load before it sets the
        /// listener's callbacks.
        /// </summary>
        public virtual void LoadFullVideo(System.Action errorCloseCallBack, System.Action closeCallBack)
        {
            activity.Call("LoadFullVideo");
            FullVideoListener.ErrorCallBack = errorCloseCallBack;
            FullVideoListener.CloseCallBack = closeCallBack;
        }
        /// <summary>
        /// As with interstitials, the finished callback fires once and null clears a leftover one.
        /// </summary>
        public virtual void ShowFullVideo(Action callBack)
        {
            Debug.LogError(" ShowFullVideo ");
            FullVideoListener.FinishedCallBack = callBack;
            activity.Call("ShowFullVideo");
        }
        public virtual void CloseFullVideo()
        {
            activity.Call("CloseFullVideo");
        }
        #endregion

        #region other

        /// <summary>
        /// The native method name is lower-camel "exitGame", unlike the other calls.
        /// </summary>
        public virtual void ExitGame()
        {
            activity.Call("exitGame");
        }
        #endregion
    }
}
