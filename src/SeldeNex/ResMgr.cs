/*
 * Loads assets by name from either asset bundles or Resources, caches them and releases them by
 * scope. Awake reads two text tables from Resources, one mapping asset names to Resources paths
 * and one mapping asset names to bundles. Load answers from the cache at once, otherwise queues a
 * request; Update moves queued requests into a loading list capped by processor count and, when a
 * request reports done, has it cache its assets and call its listeners. Loaded assets are counted
 * in scopes on mAssetStack, and PopAssetStack drops those no scope still holds unless they are
 * kept in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SeldeNex
{
    /// <summary>
    /// 资源加载器
    /// </summary>
    public class ResMgr : MonoBehaviour
    {
        /// <summary>
        /// 已加载的资源
        /// </summary>
        private Dictionary<string, AssetPack> _dicLoadedAssets = new Dictionary<string, AssetPack>();

        /// <summary>
        /// Asset name to bundle entry, filled from the ver table; Load checks it before the
        /// Resources table, so a name in both loads from its bundle.
        /// </summary>
        private Dictionary<string, AbInfo> _dicAbInfoIni = new Dictionary<string, AbInfo>();

        /// <summary>
        /// 资源配置表
        /// </summary>
        private Dictionary<string, string> _dicResInfoIni;

        /// <summary>
        /// 正在加载的请求
        /// </summary>
        private List<WWWOrResRequestBase> _listLoading = new List<WWWOrResRequestBase>();

        /// <summary>
        /// 等待加载的请求
        /// </summary>
        private List<WWWOrResRequestBase> _listWaiting = new List<WWWOrResRequestBase>();

        /// <summary>
        /// 有效的处理器数量
        /// </summary>
        private int _validProcessorCount;

        /// <summary>
        /// Each entry lists the asset names one scope holds; a name appears once per time it was
        /// added, and each occurrence lowers StackCount once on pop.
        /// </summary>
        public Stack<List<string>> mAssetStack = new Stack<List<string>>();

        public static ResMgr Instance { get; private set; }

        private void Awake()
        {
            // Requests call back through ResMgr.Instance, so this component must be awake before
            // any load finishes.
            Instance = this;

            int cpuCount = Mathf.Max(1, SystemInfo.processorCount);
            //最多8个核
            _validProcessorCount = cpuCount > 8 ? 8 : cpuCount;

            // Both the res and ver text assets must exist in Resources; a missing one throws here.
            LoadResIni();
            LoadAbVer();

            
        }

        private void Update()
        {
            // Finished requests are handled before new ones start, so slots free up in the same
            // frame; i-- keeps the entry that slides into slot i from being skipped.
            for (int i = 0; i < _listLoading.Count; i++)
            {
                if (_listLoading[i].IsDone)
                {
                    LoadFinish(_listLoading[i]);
                    _listLoading.RemoveAt(i);
                    i--;
                }
            }
            // Waiting requests start in arrival order until the cap is reached: a 4-core device
            // loads at most four at once, a 12-core device at most eight.
            while (_listLoading.Count < _validProcessorCount && _listWaiting.Count > 0)
            {
                WWWOrResRequestBase req = _listWaiting[0];
                _listWaiting.RemoveAt(0);
                _listLoading.Add(req);
                req.DoLoad();
            }
        }

        private void LoadFinish(WWWOrResRequestBase req)
        {
            // Any request that is not a Resources request is treated as a bundle request.
            if (req is ResRequestInfo)
            {
                LoadResFinish(req as ResRequestInfo);
            }
            else
            {
                LoadAbFinish(req as WWWRequestInfo);
            }
        }

        public void AddLoadedAsset(string assetName, AssetPack asset)
        {
            // A later load replaces the pack, and the new pack's StackCount starts again at zero.
            if (_dicLoadedAssets.ContainsKey(assetName))
            {
                _dicLoadedAssets[assetName] = asset;
            }
            else
            {
                _dicLoadedAssets.Add(assetName, asset);
            }
        }

        public bool IsResFileHasAsset(string assetName)
        {
            if (_dicResInfoIni != null)
                return _dicResInfoIni.ContainsKey(assetName);
            return false;
        }

        private void LoadResIni()
        {
            _dicResInfoIni = new Dictionary<string, string>();
            var resTxt = Resources.Load<TextAsset>("res");
            var textReader = new StringReader(resTxt.text);

            var lineStr = textReader.ReadLine();
            // Reading stops at the first empty line. Each line must contain '=': "hero=" maps hero
            // to hero, "hero=Prefabs/Role" maps it to Prefabs/Role/hero; a repeated name throws on
            // Add.
            while (!string.IsNullOrEmpty(lineStr))
            {
                var strs = lineStr.Split('=');

                var resName = strs[0]; //不含后缀
                var resPath = strs[1];
                resPath = string.IsNullOrEmpty(resPath) ? resName : resPath + "/" + resName;
                _dicResInfoIni.Add(resName, resPath);

                lineStr = textReader.ReadLine();
            }
            textReader.Close();
        }

        private void LoadAbVer()
        {
            var assetBundleRes = Resources.Load<TextAsset>("ver");
            var textAb = new StringReader(assetBundleRes.text);

            var line = textAb.ReadLine();

            while (!string.IsNullOrEmpty(line))
            {
                // Each line needs at least three '|' fields: "hero|.prefab|role" gives FullName
                // hero.prefab, the name inside the bundle, and bundle role.
                var strs = line.Split('|');

                var assetName = strs[0];
                var resFullName = assetName + strs[1];
                var abName = strs[2];

                _dicAbInfoIni.Add(assetName, new AbInfo(assetName, resFullName, abName));
                line = textAb.ReadLine();
            }

            textAb.Close();
        }

        public Object GetPreLoadAsset(string assetName)
        {
            if (_dicLoadedAssets.ContainsKey(assetName))
            {
                var assetPack = _dicLoadedAssets[assetName];
                // A null pack is removed so the entry does not linger, and the asset then counts
                // as not preloaded.
                if (assetPack != null)
                {
                    return assetPack.Asset;
                }
                _dicLoadedAssets.Remove(assetName);
            }
            DebugUtil.Error("资源 " + assetName + " 没有预加载", true);
            return null;
        }

        /// <summary>
        /// 外部调用的加载方式
        /// </summary>
        /// <param name="assetName"></param>
        /// <param name="loadListener"></param>
        /// <param name="assetType"></param>
        /// <param name="isKeepInMemory"></param>
        /// <param name="isAsync"></param>
        public void Load(string assetName, Action<Object> loadListener = null, Type assetType = null, bool isKeepInMemory = false, bool isAsync = true)
        {
            if (_dicLoadedAssets.ContainsKey(assetName))
            {

                var assetPack = _dicLoadedAssets[assetName];
                if (assetPack != null)
                {
                    // A cached hit calls the listener synchronously; the queued paths reach it
                    // later from Update.
                    if (loadListener != null) loadListener(assetPack.Asset);
                    return;
                }
                _dicLoadedAssets.Remove(assetName);
            }

            // The default type is used only on the Resources path; bundle loads ignore it.
            assetType = assetType == null ? typeof (GameObject) : assetType;

            if (_dicAbInfoIni.ContainsKey(assetName))
            {
                LoadFromAB(assetName, loadListener, isAsync, isKeepInMemory);
                return;
            }

            if (_dicResInfoIni.ContainsKey(assetName))
            {
                LoadFromResource(assetName, loadListener, assetType, isKeepInMemory, isAsync);
                return;
            }

            // A name in neither table gets null at once.
            if (loadListener != null) loadListener(null);

            DebugUtil.Error("资源都不存在于列表中，assetName:" + assetName, true);
        }

        /// <summary>
        /// 从resource加载
        /// </summary>
        /// <param name="assetName"></param>
        /// <param name="loadListener"></param>
        /// <param name="assetType"></param>
        /// <param name="isKeepInMemory"></param>
        /// <param name="isAsync"></param>
        private void LoadFromResource(string assetName, Action<Object> loadListener, Type assetType, bool isKeepInMemory,
            bool isAsync)
        {
            int max;
            WWWOrResRequestBase req;
            // A request already loading or waiting for this name just gains the listener; its own
            // type and flags stay, so this call's assetType, isKeepInMemory and isAsync are
            // ignored.
            max = _listLoading.Count;
            for (int i = 0; i < max; i++)
            {
                req = _listLoading[i];
                if (req.AssetName == assetName)
                {
                    req.AddLoadListener(loadListener);
                    return;
                }
            }
            max = _listWaiting.Count;
            for (int i = 0; i < max; i++)
            {
                req = _listWaiting[i];
                if (req.AssetName == assetName)
                {
                    req.AddLoadListener(loadListener);
                    return;
                }
            }

            var resFullName = _dicResInfoIni[assetName];

            var resReq = new ResRequestInfo(assetName, resFullName, loadListener, assetType, isKeepInMemory, isAsync);
            _listWaiting.Add(resReq);
        }

        /// <summary>
        /// 从resource加载完成
        /// </summary>
        /// <param name="req"></param>
        private void LoadResFinish(ResRequestInfo req)
        {
            req.OnLoadResfinish();
        }

        public AbInfo GetAbInfo(string assetName)
        {
            if (_dicAbInfoIni.ContainsKey(assetName))
            {
                return _dicAbInfoIni[assetName];
            }
            return null;
        }

        /// <summary>
        /// 从ab加载
        /// </summary>
        /// <param name="assetName"></param>
        /// <param name="loadListener"></param>
        /// <param name="isAsync"></param>
        /// <param name="isKeepInMemory"></param>
        private void LoadFromAB(string assetName, Action<Object> loadListener, bool isAsync, bool isKeepInMemory)
        {
            //ab资源方式加载只能顶层调取
            if (!_dicAbInfoIni.ContainsKey(assetName))
            {
                if (loadListener != null) loadListener(null);
                Debug.LogError("资源不存在Ab资源清单中：" + assetName);
                return;
            }

            // A request for this asset's bundle, loading or waiting, serves this asset too.
            var abInfo = GetAbInfo(assetName);
            int max;
            WWWOrResRequestBase req;
            max = _listLoading.Count;
            for (int i = 0; i < max; i++)
            {
                req = _listLoading[i];
                if (req.AssetName == abInfo.AbName)
                {
                    req.AddLoadListener(loadListener, assetName);
                    return;
                }
            }
            max = _listWaiting.Count;
            for (int i = 0; i < max; i++)
            {
                req = _listWaiting[i];
                if (req.AssetName == abInfo.AbName)
                {
                    req.AddLoadListener(loadListener, assetName);
                    return;
                }
            }

            // The request is named by its bundle, the third ver field.
            var abReq = new WWWRequestInfo(abInfo.AbName, isKeepInMemory, isAsync);
            
            // The asset registers under its own name, so one bundle request can deliver several
            // assets.
            abReq.AddLoadListener(loadListener, assetName);
            _listWaiting.Add(abReq);
        }

        private void LoadAbFinish(WWWRequestInfo req)
        {
            req.OnLoadResfinish();
        }
		
        public void AddAssetToName(string assetName)
        {
            // With no scope pushed yet, a base scope is created so the asset is still tracked.
            if (mAssetStack.Count == 0)
            {
                mAssetStack.Push(new List<string>());
            }

            List<string> top = mAssetStack.Peek();

            top.Add(assetName);
            // The scope holds the asset, as a push marks it, so its pop takes only this mark off.
            AssetPack assetPack;
            // Only cached assets are counted, so callers add the pack with AddLoadedAsset before
            // calling this.
            if (_dicLoadedAssets.TryGetValue(assetName, out assetPack))
            {
                assetPack.StackCount++;
            }
        }

        public void PushAssetStack()
        {
            List<string> keys = new List<string>();
            // Every asset cached at push time joins the new scope and stays until this scope is
            // popped as well.
            foreach(var kv in _dicLoadedAssets)
            {
                kv.Value.StackCount++;
                keys.Add(kv.Key);
            }
            mAssetStack.Push(keys);
        }

        public void PopAssetStack()
        {
            if (mAssetStack.Count == 0)
            {
                return;
            }
            List<string> keys = mAssetStack.Pop();
            List<string> releaseKeys = new List<string>();
            AssetPack assetPack = null;
            // Example: X cached, PushAssetStack raises it to 1 and PopAssetStack lowers it to 0,
            // so X is released unless IsKeepInMemory; had a second scope also held X, it would sit
            // at 1 and stay cached.
            for(int i = 0; i < keys.Count; ++i)
            {
                if(_dicLoadedAssets.TryGetValue(keys[i], out assetPack))
                {
                    --assetPack.StackCount;
                    if(assetPack.StackCount < 1 && !assetPack.IsKeepInMemory)
                    {
                        releaseKeys.Add(keys[i]);
                    }
                }
            }
            // Released assets lose their reference and their cache entry; the memory itself is
            // freed by the GC call below.
            for(int i = 0; i < releaseKeys.Count; ++i)
            {
                if(_dicLoadedAssets.ContainsKey(releaseKeys[i]))
                {
					assetPack = _dicLoadedAssets[releaseKeys[i]];
					if(assetPack != null) { 
						assetPack.Asset = null;
						assetPack = null;
					}
                    _dicLoadedAssets.Remove(releaseKeys[i]);
                }
            }

            GC();
        }

        /// <summary>
        /// Frees assets Unity no longer references, then forces a managed collection; PopAssetStack
        /// calls it once per pop.
        /// </summary>
        public void GC()
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        public void DeleteAsset(string assetName)
        {
            AssetPack assetPack = null;
            // Removes the asset whatever its StackCount or IsKeepInMemory and frees no memory
            // itself; scopes still listing the name skip it on pop.
            if(_dicLoadedAssets.TryGetValue(assetName, out assetPack))
            {
				if(assetPack != null) { 
					assetPack.Asset = null;
					assetPack = null;
				}
                _dicLoadedAssets.Remove(assetName);
            }
        }
    }
}
