/*
 * One static method that returns the same platform name on every call.
 */
namespace AssetBundlePackage
{
    public class Utility
    {
        /// <summary>
        /// 资源包的平台目录名
        /// </summary>
        public static string GetPlatformName()
        {
            return "Android";
        }
    }
}
