/*
 * Wraps a BaseAds backend in a Unity singleton that creates, loads and shows banner, interstitial,
 * rewarded video and full-screen video ads, and starts purchases. Callbacks from callers are
 * stored under integer ids in callBackEvents. The lambdas handed to the backend mostly just
 * enqueue those ids in commonds, and Update later dequeues them and runs the stored actions.
 * Paired callbacks (success/failure, error/close) are registered together, and whichever side
 * fires removes its partner's entry, so at most one of a pair runs. The ads field is null until
 * Start or GetAdsData assigns it, so any call through it before then throws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;
using LitJson;

namespace BelteLio.Ads
{
    public class AdsManager : MonoBehaviour
    {
        //public
        public float delayLoadBannerTime = 40;
        /// <summary>
        /// Receives the marker strings appended by the Test methods and Pay001, so it must be
        /// assigned before their callbacks run.
        /// </summary>
        public Text text;
        public Text text2;
        //private
        private BaseAds ads;
        /// <summary>
        /// Counter behind CreateID, which hands out 0, 1, 2 and so on and never reuses an id, so
        /// ids stay unique across every kind of callback.
        /// </summary>
        private int id = 0;
        private static AdsManager instance;
        /// <summary>
        /// Pending actions keyed by id. An entry leaves when Update runs it, or when the other half
        /// of its pair fires first and removes it.
        /// </summary>
        private Dictionary<int, System.Action> callBackEvents = new Dictionary<int, System.Action>();
        /// <summary>
        /// Ids waiting for the next Update. Several may pile up between frames, and all of them are
        /// drained in one pass.
        /// </summary>
        public Queue<int> commonds = new Queue<int>();
        /// <summary>
        /// GetAdsData overwrites this with the first interstitial id from the remote config. Start
        /// passes its own literal to CreateInterstitial instead of this field.
        /// </summary>
        public string InterstitialId = "YOUR_INTERSTITIAL_ID";

        /// <summary>
        /// Filled by HttpRet with EGameId names parsed from a comma-separated reply. It is cleared
        /// before each refill.
        /// </summary>
        public List<string> HideGameNames = new List<string>();

        /// <summary>
        /// Remote config endpoint, read only by GetAdsData.
        /// </summary>
        private static string AdsUrl
        {
            get
            {
  
                    return "http://ads-config.example/Game/getad?type=h5&platform=vivo&packagename=com.example.game.vivo";

            }
        }
        /// <summary>
        /// Set in Awake, so it points at the most recently awoken AdsManager.
        /// </summary>
        public static AdsManager Instance { get => instance; private set => instance = value; }
        public int CreateID()
        {
            return id++;
        }



        public void JumpLeisureSubject()
        {
            ads.JumpLeisureSubject();
        }

        public bool IsInterstitialLoaded
        {
            get { return ads.IsInterstitialLoaded; }
        }

        public bool IsVideoLoaded
        {
            get { return ads.IsVideoLoaded; }
        }

        public bool IsFullVideoLoaded
        {
            get { return ads.IsFullVideoLoaded; }
        }


        /// <summary>
        /// A null callback gets -1 and nothing is stored. Later Enqueue or Remove calls with -1
        /// then find no entry, and Update skips that id. For example, PayLevel_1(onOk) with the
        /// default null failure yields ids n and -1.
        /// </summary>
        public int CreateCallBackID(System.Action callBack)
        {
            if (callBack == null)
            {
                return -1;
            }
            else
            {
                var id = CreateID();
                callBackEvents.Add(id, callBack);
                return id;
            }
        }

        /// <summary>
        /// Runs before any Start, so Instance is set by the time other scripts' Start methods use
        /// it. The object also survives scene loads.
        /// </summary>
        private void Awake()
        {
            Instance = this;

            DontDestroyOnLoad(this);

        }

        private void Start()
        {
            // Each Create call hands the native side a ListenerProxy for its channel before the
            // matching Load call sets that listener's callbacks and asks the activity to load.
            // Passing null to SetCheckPayOffine leaves offline pay checks with no handler, so a
            // CheckPay event queues an action that does nothing.
            ads = new HuaweiAds();
            ads.CreatePay();
            ads.SetCheckPayOffine(null);
            CreateBanner("YOUR_BANNER_ID");
            CreateInterstitial("YOUR_INTERSTITIAL_ID");
            CreateVideo("YOUR_VIDEO_ID");
            CreateFullVideo();
            LoadBanner();
            LoadInterstitial();
            LoadVideo();
            LoadFullVideo();

        }

        /// <summary>
        /// Coroutine that builds the backend from a remote JSON config instead of from literals. On
        /// a network or HTTP error it only logs and stops, leaving ads as it was. On success it
        /// uses the first banner, interstitial and video id under "adddata", then creates, loads
        /// and sets up pay in that order.
        /// </summary>
        IEnumerator GetAdsData()
        {
            UnityWebRequest www = UnityWebRequest.Get(AdsUrl);
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                yield break;
            }
            else
                Debug.Log(www.downloadHandler.text);
            JsonData ret = JsonMapper.ToObject(www.downloadHandler.text);

            Debug.LogFormat("haveAd {0} , appid {1} , interid {2}", ret["haveAd"].ToString(), ret["platformdata"]["appid"].ToString(), ret["adddata"]["interid"][0].ToString());


            // Replaces any existing backend, so the listeners are made anew and the Create calls
            // below hand the native side fresh proxies.
            ads = new HuaweiAds();
            CreateBanner(ret["adddata"]["bannerid"][0].ToString());
            InterstitialId = ret["adddata"]["interid"][0].ToString();
            CreateInterstitial(InterstitialId);
            CreateVideo(ret["adddata"]["videoid"][0].ToString());
            CreateFullVideo();

            LoadBanner();
            LoadInterstitial();
            LoadVideo();
            LoadFullVideo();
            ads.CreatePay();
            ads.SetCheckPayOffine(null);
        }

        /// <summary>
        /// With a single field, returns that field unchanged; an empty reply splits into one empty
        /// field and comes back as "". With more fields, the first is ignored, the rest are parsed
        /// as EGameId values, and "1" is returned. For example, "0,3,5" clears HideGameNames, adds
        /// the names for 3 and 5 and returns "1". A non-numeric later field makes int.Parse throw.
        /// </summary>
        public string HttpRet(string ret)
        {
            var split = ret.Split(',');
            if (split.Length <= 0)
            {
                return "1";
            }
            else
            {
                if (split.Length == 1)
                {
                    return split[0];
                }
                else
                {

                    HideGameNames.Clear();
                    for (int i = 1; i < split.Length; i++)
                    {
                        // An integer with no matching enum member still converts, and its ToString
                        // gives the digits, so "99" stores "99".
                        var name = ((EGameId)(int.Parse(split[i]))).ToString();
                        Debug.Log(" hide game  name : " + name);
                        HideGameNames.Add(name);
                    }
                    return "1";
                }
            }
        }
        /// <summary>
        /// Ids whose entry is gone are skipped: already run, removed as the losing half of a pair,
        /// or -1. Because the loop re-checks Count, ids enqueued by an action that runs here are
        /// drained in the same frame.
        /// </summary>
        private void Update()
        {
            while (commonds.Count > 0)
            {
                var id = commonds.Dequeue();
                if (callBackEvents.ContainsKey(id))
                {

                    callBackEvents[id]?.Invoke();
                    callBackEvents.Remove(id);
                }

            }
            // On Android, Unity reports the back button as Escape, so the back button ends in the
            // backend's exit call.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ExitGame();
            }

        }

        float Timer = float.MaxValue;



        /// <summary>
        /// Manual test hooks that show each ad type and append a marker to text when its completion
        /// callback runs.
        /// </summary>
        public void TestShowInter()
        {
            ShowInterstitial(() =>
            {
                text.text += "获取插屏";
            });
        }

        public void TestVideo()
        {
            ShowVideo(() =>
            {
                text.text += "获取激励";
            });
        }

        public void TestFullVideo()
        {
            ShowFullVideo(() =>
            {
                text.text += "获取全屏视频";
            });
        }

        /// <summary>
        /// Same flow as PayLevel_1 and routed to the backend's first pay level; Pay001 uses it to
        /// append success or failure markers to text.
        /// </summary>
        private void Pay(System.Action sucessCallBack, System.Action failedCallBack)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_1(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        public void Pay001()
        {
            Pay(() =>
            {
                text.text += " 支付成功 ";
            }, () =>
            {
                text.text += " 支付失败 ";
            });
        }

        /// <summary>
        /// Registers both callbacks, then starts the purchase. Whichever outcome the backend
        /// reports queues its own id and deletes the other's entry, so at most one runs, and only
        /// in a later Update. A repeated report queues the id again but finds no entry. PayLevel_2
        /// to PayLevel_12 repeat this with their own level. From PayLevel_7 on, failedCallBack has
        /// no default.
        /// </summary>
        public void PayLevel_1(System.Action sucessCallBack, System.Action failedCallBack = null)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_1(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }
        public void PayLevel_2(System.Action sucessCallBack, System.Action failedCallBack = null)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_2(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        public void PayLevel_3(System.Action sucessCallBack, System.Action failedCallBack = null)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_3(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        public void PayLevel_4(System.Action sucessCallBack, System.Action failedCallBack = null)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_4(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        public void PayLevel_5(System.Action sucessCallBack, System.Action failedCallBack = null)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_5(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        public void PayLevel_6(System.Action sucessCallBack, System.Action failedCallBack = null)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_6(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        public void PayLevel_7(System.Action sucessCallBack, System.Action failedCallBack)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_7(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        public void PayLevel_8(System.Action sucessCallBack, System.Action failedCallBack)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_8(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        public void PayLevel_9(System.Action sucessCallBack, System.Action failedCallBack)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_9(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        public void PayLevel_10(System.Action sucessCallBack, System.Action failedCallBack)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_10(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        public void PayLevel_11(System.Action sucessCallBack, System.Action failedCallBack)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_11(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        public void PayLevel_12(System.Action sucessCallBack, System.Action failedCallBack)
        {
            int sucessCallBackId = CreateCallBackID(sucessCallBack);
            int failedCallBackId = CreateCallBackID(failedCallBack);
            ads.PayLevel_12(() =>
            {
                commonds.Enqueue(sucessCallBackId);
                callBackEvents.Remove(failedCallBackId);
            }, () =>
            {
                commonds.Enqueue(failedCallBackId);
                callBackEvents.Remove(sucessCallBackId);
            });
        }

        #region Banner
        public void CreateBanner(string bannerid)
        {
            ads.CreateBanner(bannerid);
        }

        /// <summary>
        /// Reloads the banner after delayLoadBannerTime seconds, 40 by default.
        /// </summary>
        void ReloadBanner()
        {
            WaitForSeconds(delayLoadBannerTime, LoadBanner);
        }

        private void AddCommand(int id)
        {
            commonds.Enqueue(id);
        }

        /// <summary>
        /// A load error retries after 1 second, while a close reloads after delayLoadBannerTime.
        /// The first lambda is the error path and the second the close path, matching
        /// BaseAds.LoadBanner's parameter order. Since BaseListener keeps Error and Close set,
        /// repeat events from the same attempt queue ids whose entries are already gone and do
        /// nothing.
        /// </summary>
        public void LoadBanner()
        {
            int errorId = CreateCallBackID(() =>
            {
                this.WaitForSeconds(1, LoadBanner);
            });

            int closeId = CreateCallBackID(() =>
            {
                this.WaitForSeconds(delayLoadBannerTime, LoadBanner);
            });
            ads.LoadBanner(() =>
            {
                AddCommand(errorId);
                callBackEvents.Remove(closeId);
            }, () =>
            {
                AddCommand(closeId);
                callBackEvents.Remove(errorId);
            });
        }


        public void ShowBanner()
        {
            ads.ShowBanner();
        }
        public void OnBannerClose()
        {

        }

        public void CloseBanner()
        {
            ads.CloseBanner();
        }
        #endregion

        #region Interstitial
        public void CreateInterstitial(string interid)
        {
            ads.CreateInterstitial(interid);
        }
        /// <summary>
        /// Same pair scheme as LoadBanner, but both an error and a close schedule a new load after
        /// 0.1 s, so a closed interstitial is replaced quickly.
        /// </summary>
        public void LoadInterstitial()
        {

            int errorId = CreateCallBackID(() =>
            {
                this.WaitForSeconds(0.1f, LoadInterstitial);
            });

            int closeId = CreateCallBackID(() =>
            {
                this.WaitForSeconds(0.1f, LoadInterstitial);
            });

            ads.LoadInterstitial(() =>
            {
                AddCommand(errorId);
                callBackEvents.Remove(closeId);
            }, () =>
            {
                AddCommand(closeId);
                callBackEvents.Remove(errorId);
            });

        }

        /// <summary>
        /// When nothing is loaded, it requests a load and checks once more. If still not loaded it
        /// returns, and the callback is neither stored nor run. A callback is queued when the
        /// backend reports the ad finished; BaseListener clears that trigger after one use.
        /// </summary>
        public void ShowInterstitial(System.Action callBack)
        {
            Debug.Log(" ads manager  ShowInterstitial");
            if (IsInterstitialLoaded == false)
            {
                Debug.LogError("  插屏广告调用  IsInterstitialLoaded = false ");
                LoadInterstitial();
                if (IsInterstitialLoaded == false)
                {
                    return;
                }
            }
            if (callBack != null)
            {
                int sucessCallBackId = CreateCallBackID(() =>
                {
                    callBack.Invoke();
                });
                ads.ShowInterstitial(() =>
                {
                    AddCommand(sucessCallBackId);
                });
            }
            else
            {
                ads.ShowInterstitial(null);
            }
        }
        public void CloseInterstitial()
        {
            ads.CloseInterstitial();
        }

        #endregion

        #region Video

        public void CreateVideo(string videoid)
        {
            ads.CreateVideo(videoid);
        }
        /// <summary>
        /// Same 0.1 s retry scheme as LoadInterstitial, applied to the rewarded video.
        /// </summary>
        public void LoadVideo()
        {


            int errorId = CreateCallBackID(() =>
            {
                this.WaitForSeconds(0.1f, LoadVideo);

            });

            int closeId = CreateCallBackID(() =>
            {
                this.WaitForSeconds(0.1f, LoadVideo);
            });
            ads.LoadVideo(() =>
            {

                AddCommand(errorId);
                callBackEvents.Remove(closeId);

            }, () =>
            {
                AddCommand(closeId);
                callBackEvents.Remove(errorId);
            });
        }

        /// <summary>
        /// Loads and re-checks like ShowInterstitial when no video is ready. The first lambda runs
        /// on a reward event of "true" and queues the reward. BaseListener calls the second lambda
        /// on any other reward value or on a "VIDEO" close.
        /// </summary>
        public void ShowVideo(System.Action reward)
        {
            Debug.LogError(" 视频广告调用 ");
            if (IsVideoLoaded == false)
            {
                Debug.LogError("  视频广告调用  IsVideoLoaded = false ");
                LoadVideo();
                if (IsVideoLoaded == false)
                {
                    return;
                }
            }
            if (reward == null)
            {
                ads.ShowVideo(null, null);
            }
            else
            {
                int id = CreateCallBackID(() =>
                {
                    reward.Invoke();
                });
                ads.ShowVideo(() =>
                {
                    AddCommand(id);
                }, () =>
                {
                    // A reward already queued for the next Update is kept when the close comes first.
                    if (!commonds.Contains(id))
                    {
                        callBackEvents.Remove(id);
                    }
                });
            }

        }
        public void CloseVideo()
        {
            ads.CloseVideo();
        }

        #endregion

        #region FullVideo

        public void CreateFullVideo()
        {
            ads.CreateFullVideo();
        }
        /// <summary>
        /// Same 0.1 s retry scheme as LoadInterstitial, applied to the full-screen video.
        /// </summary>
        public void LoadFullVideo()
        {
            int errorId = CreateCallBackID(() =>
            {
                this.WaitForSeconds(0.1f, LoadFullVideo);
            });

            int closeId = CreateCallBackID(() =>
            {
                this.WaitForSeconds(0.1f, LoadFullVideo);
            });
            ads.LoadFullVideo(() =>
            {
                AddCommand(errorId);
                callBackEvents.Remove(closeId);
            }, () =>
            {
                AddCommand(closeId);
                callBackEvents.Remove(errorId);
            });
        }

        /// <summary>
        /// Unlike the other Show methods, it does not request a load when nothing is ready. It
        /// returns at once, and the callback is never stored.
        /// </summary>
        public void ShowFullVideo(System.Action callBack)
        {
            if (IsFullVideoLoaded == false)
            {
                return;
            }

            if (callBack == null)
            {
                ads.ShowFullVideo(null);
            }
            else
            {
                int id = CreateCallBackID(() =>
                {
                    callBack.Invoke();
                });
                ads.ShowFullVideo(() =>
                {
                    AddCommand(id);
                });
            }

            
        }
        public void CloseFullVideo()
        {
            ads.CloseFullVideo();
        }
        #endregion
        #region other
        /// <summary>
        /// Hands exit handling to the backend, which calls the activity's exitGame.
        /// </summary>
        public void ExitGame()
        {
            ads.ExitGame();
        }

        public void QuitApplication()
        {
            Application.Quit();
        }

        /// <summary>
        /// Runs action once after time seconds of scaled game time, using a coroutine on this
        /// object. The call never happens if the GameObject is deactivated or destroyed first, or
        /// if Time.timeScale stays at 0.
        /// </summary>
        public void WaitForSeconds(float time, System.Action action)
        {
            StartCoroutine(_waitForSeconds(time, action));
        }

        private IEnumerator _waitForSeconds(float time, System.Action action)
        {
            // With new, WaitForSeconds resolves to Unity's yield instruction type, not to this
            // class's method of the same name.
            yield return new WaitForSeconds(time);
            if (action != null)
            {
                action.Invoke();
            }
        }


        #endregion
    }
}
