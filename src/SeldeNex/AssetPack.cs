using UnityEngine;

namespace SeldeNex
{
    /// <summary>
    /// 存放资源的类
    /// </summary>
    public class AssetPack
    {
        public bool IsKeepInMemory;
        public Object Asset;
        /// <summary>
        /// Number of asset scopes that still hold this asset; PopAssetStack releases it when
        /// this drops below 1.
        /// </summary>
        public int StackCount;

        public AssetPack(Object asset, bool isKeepInMemory)
        {
            Asset = asset;
            IsKeepInMemory = isKeepInMemory;
        }
    }
}
