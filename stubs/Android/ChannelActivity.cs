// Stand-in for the channel's Android SDK activity (UnityPlayer.currentActivity): ads, pay and exit, answered through the listener proxies.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidSdk
{
    /// <summary>
    /// The activity behind currentActivity. Create* keep the listener proxy of each ad kind,
    /// Load* make the ad ready, Show* use it up and answer through the proxy's
    /// onListenerEvent(adtype, eventName, param). Pay answers "Failed" unless a test set
    /// PayAnswersPaid. Every call is recorded in Calls.
    /// </summary>
    public sealed class ChannelActivity
    {
        public const string Banner = "BANNER";
        public const string Interstitial = "INTERSTITIAL";
        public const string Video = "VIDEO";
        public const string FullVideo = "FULLVIDEO";
        public const string PayType = "PAY";

        /// <summary>Event name of a completed payment, as the game's pay listener expects it.</summary>
        public const string PaidEvent = "Sucess";

        private static readonly Dictionary<string, AndroidJavaProxy> _listeners = new Dictionary<string, AndroidJavaProxy>();
        private static readonly HashSet<string> _loaded = new HashSet<string>();
        private static readonly List<Action> _pending = new List<Action>();
        private static PendingRunner _runner;

        public static readonly ChannelActivity Instance = new ChannelActivity();

        /// <summary>Every call the game made, e.g. "ShowVideo", "CreateBanner YOUR_BANNER_ID", "doPay 0.01".</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>When true, doPay answers paid. False by default; set only by tests.</summary>
        public static bool PayAnswersPaid;

        private ChannelActivity()
        {
        }

        /// <summary>Forgets proxies, loaded ads, pending answers, calls, and sets pay back to unpaid.</summary>
        public static void Reset()
        {
            _listeners.Clear();
            _loaded.Clear();
            _pending.Clear();
            Calls.Clear();
            PayAnswersPaid = false;
        }

        public void CreateBanner(AndroidJavaProxy listener, string id)
        {
            Create(Banner, listener, "CreateBanner " + id);
        }

        public void CreateInterstitial(AndroidJavaProxy listener, string id)
        {
            Create(Interstitial, listener, "CreateInterstitial " + id);
        }

        public void CreateVideo(AndroidJavaProxy listener, string id)
        {
            Create(Video, listener, "CreateVideo " + id);
        }

        public void CreateFullVideo(AndroidJavaProxy listener)
        {
            Create(FullVideo, listener, "CreateFullVideo");
        }

        public void CreatePay(AndroidJavaProxy listener)
        {
            Create(PayType, listener, "CreatePay");
        }

        public void LoadBanner()
        {
            Load(Banner, "LoadBanner");
        }

        public void LoadInterstitial()
        {
            Load(Interstitial, "LoadInterstitial");
        }

        public void LoadVideo()
        {
            Load(Video, "LoadVideo");
        }

        public void LoadFullVideo()
        {
            Load(FullVideo, "LoadFullVideo");
        }

        public bool IsInterstitialLoaded()
        {
            return _loaded.Contains(Interstitial);
        }

        public bool IsVideoLoaded()
        {
            return _loaded.Contains(Video);
        }

        public bool IsFullVideoLoaded()
        {
            return _loaded.Contains(FullVideo);
        }

        public void ShowBanner()
        {
            Calls.Add("ShowBanner");
        }

        public void CloseBanner()
        {
            Calls.Add("CloseBanner");
        }

        /// <summary>Plays the video to its end: "Reward" "true", then "Close".</summary>
        public void ShowVideo()
        {
            Show(Video, "ShowVideo", "Reward", "true");
        }

        public void ShowInterstitial()
        {
            Show(Interstitial, "ShowInterstitial", "Finished", string.Empty);
        }

        public void ShowFullVideo()
        {
            Show(FullVideo, "ShowFullVideo", "Finished", string.Empty);
        }

        public void CloseInterstitial()
        {
            Calls.Add("CloseInterstitial");
        }

        public void CloseVideo()
        {
            Calls.Add("CloseVideo");
        }

        public void CloseFullVideo()
        {
            Calls.Add("CloseFullVideo");
        }

        /// <summary>
        /// Starts a payment. The answer comes on the next frame (the pay page is the user's),
        /// "Failed" unless PayAnswersPaid.
        /// </summary>
        public void doPay(string amount, string desc, string title)
        {
            Calls.Add("doPay " + amount);
            string answer = PayAnswersPaid ? PaidEvent : "Failed";
            EnsureRunner();
            _pending.Add(() => Send(PayType, answer, amount));
        }

        public void exitGame()
        {
            Calls.Add("exitGame");
            Application.Quit();
        }

        public void RecordEventCnt(string eventName)
        {
            Calls.Add("RecordEventCnt " + eventName);
        }

        /// <summary>Records the event name and the map's entries, e.g. "RecordEventData Level a=1,b=2".</summary>
        public void RecordEventData(string eventName, JavaHashMap mapData)
        {
            List<string> entries = new List<string>();
            foreach (KeyValuePair<object, object> entry in mapData.Entries)
            {
                entries.Add(entry.Key + "=" + entry.Value);
            }
            Calls.Add("RecordEventData " + eventName + " " + string.Join(",", entries));
        }

        public void JumpLeisureSubject()
        {
            Calls.Add("JumpLeisureSubject");
        }

        private static void Create(string adType, AndroidJavaProxy listener, string call)
        {
            Calls.Add(call);
            _listeners[adType] = listener;
        }

        private static void Load(string adType, string call)
        {
            Calls.Add(call);
            _loaded.Add(adType);
        }

        /// <summary>Shows a ready ad: eventName with param, then "Close"; an ad not ready answers "Error" instead.</summary>
        private static void Show(string adType, string call, string eventName, string param)
        {
            Calls.Add(call);
            if (!_loaded.Remove(adType))
            {
                Send(adType, "Error", "not loaded");
                return;
            }
            Send(adType, eventName, param);
            Send(adType, "Close", string.Empty);
        }

        private static void Send(string adType, string eventName, string param)
        {
            AndroidJavaProxy listener;
            if (_listeners.TryGetValue(adType, out listener) && listener != null)
            {
                listener.Invoke("onListenerEvent", new object[] { adType, eventName, param });
            }
        }

        /// <summary>Hidden runner for answers due on the next frame; remade when destroyed.</summary>
        private static void EnsureRunner()
        {
            if (_runner != null)
            {
                return;
            }
            _pending.Clear();
            GameObject go = new GameObject("[AndroidSdk]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<PendingRunner>();
        }

        private sealed class PendingRunner : MonoBehaviour
        {
            private void Update()
            {
                Action[] due = _pending.ToArray();
                _pending.Clear();
                foreach (Action action in due)
                {
                    action();
                }
            }
        }
    }
}
