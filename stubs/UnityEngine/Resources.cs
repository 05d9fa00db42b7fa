// Stand-in for Unity's engine: Resources, ResourceRequest and AssetBundle over plain folders.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Loads TextAssets from the "Resources" folder beside the program.</summary>
    public static class Resources
    {
        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>The file at path (no extension, any extension matches); null when missing or not of the type.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance != null && !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            return AssetFiles.Load(Folder, path, false);
        }

        /// <summary>Loads like Load; the request is done from the next frame on.</summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest(Load(path, type));
        }

        /// <summary>Nothing is held apart from what callers reference, so this finishes at once.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }
    }

    /// <summary>An asset load that is done from the frame after it was asked.</summary>
    public class ResourceRequest : AsyncOperation
    {
        private readonly int _frame = Time.frameCount;
        private readonly Object _asset;

        internal ResourceRequest(Object asset)
        {
            _asset = asset;
        }

        public override bool isDone => Time.frameCount > _frame;

        /// <summary>The loaded asset (null when none was found).</summary>
        public Object asset => _asset;
    }

    /// <summary>An asset load from an AssetBundle.</summary>
    public class AssetBundleRequest : ResourceRequest
    {
        internal AssetBundleRequest(Object asset) : base(asset)
        {
        }
    }

    /// <summary>A bundle that is a folder; its files load as TextAssets.</summary>
    public class AssetBundle : Object
    {
        private string _folder;

        internal AssetBundle(string folder)
        {
            _folder = folder;
            name = Path.GetFileName(folder);
        }

        /// <summary>The file named by its path in the bundle or its file name, with or without extension.</summary>
        public Object LoadAsset(string name)
        {
            return _folder == null ? null : AssetFiles.Load(_folder, name, true);
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return new AssetBundleRequest(LoadAsset(name));
        }

        /// <summary>Closes the bundle; assets loaded from it stay usable.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            _folder = null;
        }
    }

    /// <summary>Finds an asset file in a folder by its path without extension (bundles: also with it, or by file name), ignoring case.</summary>
    internal static class AssetFiles
    {
        internal static TextAsset Load(string folder, string name, bool byFileName)
        {
            if (string.IsNullOrEmpty(name) || !Directory.Exists(folder))
            {
                return null;
            }
            string wanted = name.Replace('\\', '/').Trim('/');
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string rel = Path.GetRelativePath(folder, file).Replace('\\', '/');
                string relNoExt = Path.ChangeExtension(rel, null);
                bool match = Same(relNoExt, wanted) || (byFileName && (Same(rel, wanted)
                    || Same(Path.GetFileName(rel), wanted) || Same(Path.GetFileNameWithoutExtension(rel), wanted)));
                if (match)
                {
                    return new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
                }
            }
            return null;
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
