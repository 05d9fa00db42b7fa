/*
 * Wraps one Resources load for ResMgr's queue, either async through a ResourceRequest or
 * immediately inside DoLoad. ResMgr polls IsDone each frame and then calls OnLoadResfinish, which
 * caches a non-null asset, adds it to the current scope and passes the result, possibly null, to
 * every listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SeldeNex
{
    public class ResRequestInfo : WWWOrResRequestBase
    {
        private ResourceRequest _request;
        private List<Action<Object>> _listLoadListener = new List<Action<Object>>();

        public ResRequestInfo(string assetName, string assetFullName, Action<Object> loadListener, Type assetType,
            bool isKeepInMemory, bool isAsync)
        {
            AssetName = assetName;
            _assetFullName = assetFullName;
            AddLoadListener(loadListener);

            AssetType = assetType;
            IsKeepInMemory = isKeepInMemory;
            _isAsync = isAsync;
        }

        public override bool IsDone
        {
            get
            {
                // A sync load sets _isDone in DoLoad, so it is picked up as finished on the next
                // Update.
                if (_isAsync) return _request == null ? false : _request.isDone;
                return _isDone;
            }
        }

        public override Object AssetLoaded
        {
            get
            {
                if (_isAsync)
                {
                    if (_request == null) return null;
                    return _request.asset;
                }
                return _assetLoaded;
            }
        }

        public override void DoLoad()
        {
            if (_isAsync)
            {
                _request = Resources.LoadAsync(_assetFullName, AssetType);
                return;
            }
            _isDone = true;
            _assetLoaded = Resources.Load(_assetFullName, AssetType);
        }

        public override void AddLoadListener(Action<Object> listener, string assetName = null)
        {
            if (_listLoadListener == null)
                return;
            // Duplicate listeners are dropped; a first null listener is stored and skipped when
            // calling. The asset name argument is unused here.
            if (_listLoadListener.Contains(listener))
                return;
            _listLoadListener.Add(listener);
        }


        public override void OnLoadResfinish()
        {
            if (AssetLoaded != null)
            {
                var assetPack = new AssetPack(AssetLoaded, IsKeepInMemory);
                ResMgr.Instance.AddLoadedAsset(AssetName, assetPack);
                // Registered after AddLoadedAsset so the pack exists for its StackCount to be
                // raised.
                ResMgr.Instance.AddAssetToName(AssetName);
            }

            for (int i = 0; i < _listLoadListener.Count; i++)
            {
                if (_listLoadListener[i] != null)
                {
                    _listLoadListener[i](AssetLoaded);
                }
            }
        }
    }
}
