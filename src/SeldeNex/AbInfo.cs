/*
 * One row of the ver table: the asset name, its name inside the bundle, and the bundle that holds
 * it.
 */
using UnityEngine;

namespace SeldeNex
{
    public class AbInfo
    {
        public string AssetName;
        public string FullName;
        public string AbName;

        public AbInfo(string assetName, string fullName, string abName)
        {
            AssetName = assetName;
            FullName = fullName;
            AbName = abName;
        }
    }
}
