using System;
using UnityEngine;

namespace BelteLio.Ads
{
    public abstract class BaseAds
    {
        AndroidJavaClass jc;
        AndroidJavaObject activy;

        public BaseAds()
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activy = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        public bool IsInterstitialLoaded
        {
            get
            {
                bool isloaded = activy.Call<bool>("IsInterstitialLoaded");
                return isloaded;
            }
        }

        public bool IsVideoLoaded
        {
            get
            {
                bool isloaded = activy.Call<bool>("IsVideoLoaded");
                return isloaded;
            }
        }

        public bool IsFullVideoLoaded
        {
            get
            {
                bool isloaded = activy.Call<bool>("IsFullVideoLoaded");
                return isloaded;
            }
        }

        public void JumpLeisureSubject()
        {
            activy.Call("JumpLeisureSubject");
        }


        #region Pay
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

        public void CreatePay()
        {
            activy.Call("CreatePay", new ListenerProxy(PayListener));
        }

        public virtual void SetCheckPayOffine(System.Action<string[]> callBack)
        {

        }

        protected abstract void SetPayCallBack(System.Action scucesCallBack, System.Action failedCallBack);

        protected void Pay(string amount, string desc, string title, System.Action scucesCallBack, System.Action failedCallBack)
        {
            activy.Call("doPay", amount, desc, title);

            SetPayCallBack(scucesCallBack, failedCallBack);
        }


        public virtual void PayLevel_1(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("0.01", "商品描述1", "商品名称1", scucesCallBack, failedCallBack);
        }

        public virtual void PayLevel_2(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述2", "商品名称2", scucesCallBack, failedCallBack);
        }

        public virtual void PayLevel_3(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述3", "商品名称3", scucesCallBack, failedCallBack);
        }

        public virtual void PayLevel_4(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述4", "商品名称4", scucesCallBack, failedCallBack);
        }

        public virtual void PayLevel_5(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述5", "商品名称5", scucesCallBack, failedCallBack);
        }

        public virtual void PayLevel_6(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述6", "商品名称6", scucesCallBack, failedCallBack);
        }

        public virtual void PayLevel_7(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述7", "商品名称7", scucesCallBack, failedCallBack);
        }

        public virtual void PayLevel_8(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述8", "商品名称8", scucesCallBack, failedCallBack);
        }

        public virtual void PayLevel_9(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述9", "商品名称9", scucesCallBack, failedCallBack);
        }

        public virtual void PayLevel_10(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述10", "商品名称10", scucesCallBack, failedCallBack);
        }

        public virtual void PayLevel_11(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述11", "商品名称11", scucesCallBack, failedCallBack);
        }

        public virtual void PayLevel_12(System.Action scucesCallBack, System.Action failedCallBack)
        {
            Pay("1", "商品描述12", "商品名称12", scucesCallBack, failedCallBack);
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
        protected virtual BaseListener CreateBannerListener()
        {
            return new BaseListener();
        }

        public void CreateBanner(string bannerid)
        {
            activy.Call("CreateBanner", new ListenerProxy(BannerListener), bannerid);

        }
        public virtual void LoadBanner(System.Action errorCloseCallBack, System.Action closeCallBack)
        {
            BannerListener.ErrorCallBack = errorCloseCallBack;
            BannerListener.CloseCallBack = closeCallBack;
            activy.Call("LoadBanner");
        }
        public virtual void ShowBanner()
        {
            Debug.LogError(" base ads   ShowBanner");
            activy.Call("ShowBanner");
        }

        public virtual void CloseBanner()
        {
            activy.Call("CloseBanner");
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
            activy.Call("CreateInterstitial", new ListenerProxy(InterstitialListener), interid);
        }

        public virtual void LoadInterstitial(System.Action errorCloseCallBack, System.Action closeCallBack)
        {
            InterstitialListener.ErrorCallBack = errorCloseCallBack;
            InterstitialListener.CloseCallBack = closeCallBack;
            activy.Call("LoadInterstitial");
        }

        public virtual void ShowInterstitial(Action callBack)
        {
            Debug.LogError(" ShowInterstitial ");
            InterstitialListener.FinishedCallBack = callBack;
            activy.Call("ShowInterstitial");
        }
        public virtual void CloseInterstitial()
        {
            activy.Call("CloseInterstitial");
        }

        #endregion

        #region Video

        public virtual void CreateVideo(string videoid)
        {
            activy.Call("CreateVideo", new ListenerProxy(VideoListener), videoid);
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
            activy.Call("LoadVideo");
        }
        public virtual void ShowVideo(System.Action actionReward, System.Action failedReward)
        {
            Debug.LogError(" ShowVideo ");
            VideoListener.SucessCallBack = actionReward;
            VideoListener.FailedCallBack = failedReward;
            activy.Call("ShowVideo");
        }
        public virtual void CloseVideo()
        {
            activy.Call("CloseVideo");
        }

        #endregion

        #region FullVideo

        public virtual void CreateFullVideo()
        {
            activy.Call("CreateFullVideo", new ListenerProxy(FullVideoListener));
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
        public virtual void LoadFullVideo(System.Action errorCloseCallBack, System.Action closeCallBack)
        {
            activy.Call("LoadFullVideo");
            FullVideoListener.ErrorCallBack = errorCloseCallBack;
            FullVideoListener.CloseCallBack = closeCallBack;
        }
        public virtual void ShowFullVideo(Action callBack)
        {
            Debug.LogError(" ShowFullVideo ");
            FullVideoListener.FinishedCallBack = callBack;
            activy.Call("ShowFullVideo");
        }
        public virtual void CloseFullVideo()
        {
            activy.Call("CloseFullVideo");
        }
        #endregion

        #region other

        public virtual void ExitGame()
        {
            activy.Call("exitGame");
        }
        #endregion
    }
}
