/*
 * Common shape of a queued load for ResMgr: DoLoad starts it, IsDone is polled each frame,
 * OnLoadResfinish delivers results, and AssetName is the key that merges repeat requests.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SeldeNex
{
    public abstract class WWWOrResRequestBase
    {
        public string AssetName;
        protected string _assetFullName;
        public Type AssetType;
        public bool IsKeepInMemory;

        protected bool _isAsync;
        protected bool _isDone;
        protected Object _assetLoaded;

        public abstract bool IsDone { get; }

        public abstract Object AssetLoaded { get; }
        public abstract void DoLoad();

        public abstract void OnLoadResfinish();

        public abstract void AddLoadListener(Action<Object> loadListener, string assetName=null);
    }
}
