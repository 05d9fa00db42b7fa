/*
 * Downloads one asset bundle with WWW and extracts every asset requested from it. Listeners are
 * grouped by asset name, so requests for several assets of the same bundle share one download.
 * After download each requested asset is loaded, cached in ResMgr, handed to its listeners and
 * added to the current scope, and the bundle is then unloaded with false. The async flag chooses
 * between one coroutine per asset and a single synchronous loop.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AssetBundlePackage;
using System.IO;

namespace SeldeNex
{
    public class WWWRequestInfo : WWWOrResRequestBase
    {
        public WWW www;

        private readonly string AbPath = string.Empty;

        /// <summary>
        /// Asset name to its listeners; an entry exists even with no listeners, so that asset is
        /// still loaded.
        /// </summary>
        public Dictionary<string, List<Action<UnityEngine.Object>>> DicFinishListener = new Dictionary<string, List<Action<UnityEngine.Object>>>();

        /// <summary>
        /// Async asset loads still reading the bundle; the last one to finish unloads it.
        /// </summary>
        private int _pendingLoads;

        public WWWRequestInfo(string abName, bool isKeepInMemory , bool async = true )
        {
            var persistentPath = Application.persistentDataPath + "/YF/AbPrefab/" + Utility.GetPlatformName() + "/" + abName;

            // A copy under persistentDataPath wins: the URL then uses ExternalResPathUrl with the
            // YF folder, otherwise InnerResPathUrl without it, e.g.
            // external/YF/AbPrefab/platform/role or inner/AbPrefab/platform/role for bundle role.
            if (File.Exists(persistentPath))
            {
                AbPath = AppMgr.Instance.ExternalResPathUrl;
                AssetName = abName;
                _assetFullName = AbPath + "/YF/AbPrefab/" + Utility.GetPlatformName() + "/" + abName;
            }
            else
            {
                AbPath = AppMgr.Instance.InnerResPathUrl;
                AssetName = abName;
                _assetFullName = AbPath + "/AbPrefab/" + Utility.GetPlatformName() + "/" + abName;        
            }

            IsKeepInMemory = isKeepInMemory;
            _isAsync = async;
        }

        public override bool IsDone
        {
            get { return www != null && www.isDone; }
        }

        public override UnityEngine.Object AssetLoaded
        {
            // Always null: assets go out through listeners in OnLoadResfinish and ResMgr does not
            // read them back from here.
            get { return null; }
        }

        public override void DoLoad()
        {
            // The download is always a WWW request; _isAsync only decides how assets are taken out
            // of the bundle.
            www = new WWW(_assetFullName);
        }

        public override void OnLoadResfinish()
        {
            AssetBundle ab = null;
            if (string.IsNullOrEmpty(www.error))
            {
                ab = www.assetBundle;
            }
            else
            {
                DebugUtil.Error(www.url + ":" + www.error, true);
            }
            // The WWW object is released once its bundle or error has been read.
            www.Dispose();
            www = null;
            if (ab == null)
            {
                // On error every listener gets null and nothing is cached.
                foreach (var listener in DicFinishListener)
                {

                    for (int i = 0; i < listener.Value.Count; i++)
                    {
                        //listener.Key 没有用， 只用了listener.Value
                        listener.Value[i](null);
                    }
                }

                return;
            }

            if (_isAsync)
            {
                // Set before any coroutine starts; each coroutine yields before decrementing, so
                // the count is complete before any of them can reach zero.
                _pendingLoads = DicFinishListener.Count;
                foreach (var listener in DicFinishListener)
                {
                    // Each asset loads in its own coroutine; the last one to finish unloads the
                    // bundle.
                    ResMgr.Instance.StartCoroutine(LoadAbAsync(ab, listener.Key, listener.Value, IsKeepInMemory));
                }
            }
            else
            {
                foreach (var listener in DicFinishListener)
                {
                    var abInfo = ResMgr.Instance.GetAbInfo(listener.Key);
                    // FullName from the ver table is the asset's name inside the bundle.
                    var asset = ab.LoadAsset(abInfo.FullName);
                    var assetPack=new AssetPack(asset,IsKeepInMemory);
                    ResMgr.Instance.AddLoadedAsset(listener.Key, assetPack);
                    for (int i = 0; i < listener.Value.Count; i++)
                    {
                        if (listener.Value[i] != null)
                        {
                            listener.Value[i](asset);
                        }
                    }
                    // Scope registration follows AddLoadedAsset so the new pack is counted.
                    ResMgr.Instance.AddAssetToName(listener.Key);
                }
                   
                // false unloads the bundle's data but leaves assets already loaded from it alive.
                ab.Unload(false);
            }
        }


        private System.Collections.IEnumerator LoadAbAsync(AssetBundle ab, string assetName, List<Action<UnityEngine.Object>> loadListener, bool isKeepInMemory)
        {
            var abInfo = ResMgr.Instance.GetAbInfo(assetName);
            var abRequest = ab.LoadAssetAsync(abInfo.FullName);
            yield return abRequest;

            // Waits one more frame after the load request completes before using its asset.
            yield return 0;
            if (abRequest != null && abRequest.isDone)
            {
                var assetPack = new AssetPack(abRequest.asset, IsKeepInMemory);
                ResMgr.Instance.AddLoadedAsset(assetName, assetPack);
                for (int i = 0; i < loadListener.Count; i++)
                {
                    // No null check is needed because AddLoadListener never stores a null
                    // listener.
                    loadListener[i](assetPack.Asset);
                }
                ResMgr.Instance.AddAssetToName(assetName);
            }
            else
            {
                for (int i = 0; i < loadListener.Count; i++)
                {
                    loadListener[i](null);
                }
            }
            abRequest = null;
            // Only the last coroutine to finish unloads the bundle, so no earlier one cuts off a
            // load still reading it.
            if (--_pendingLoads == 0)
            {
                ab.Unload(false);
            }
        }

        public override void AddLoadListener(Action<UnityEngine.Object> loadListener, string assetName)
        {
            // Null listeners are dropped, but the asset name is still loaded from the bundle and
            // cached, as a preload.
            List<Action<UnityEngine.Object>> listeners = null;
            if (DicFinishListener.ContainsKey(assetName))
            {//如果这个资源名已经记录个监听列表
                listeners = DicFinishListener[assetName];
            }
            else
            {//不存在则创建个列表
                listeners = new List<Action<UnityEngine.Object>>();
                DicFinishListener.Add(assetName, listeners);
            }
            // Duplicate listeners are ignored.
            if (loadListener == null || listeners.Contains(loadListener))
            {
                return;
            }
            listeners.Add(loadListener);
        }
    }
}
