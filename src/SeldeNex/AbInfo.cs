using UnityEngine;

namespace SeldeNex
{
    public class AbInfo
    {
        public string AssetName;
        public string FullName;
        public string AbName;

        /// <summary>
        /// The constructor's argument order differs from how ResMgr.LoadAbVer passes values, so
        /// AssetName and AbName are set from its positions as given.
        /// </summary>
        public AbInfo(string assetName, string fullName, string abName)
        {
            AssetName = assetName;
            FullName = fullName;
            AbName = abName;
        }
    }
}
