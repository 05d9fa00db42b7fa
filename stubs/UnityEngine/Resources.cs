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
            return new AsyncOperation();
        }
    }

    /// <summary>An asset load that is done from the frame after it was asked.</summary>
    public class ResourceRequest : AsyncOperation
    {
        private readonly int _frame = Time.Frame;
        private readonly Object _asset;

        internal ResourceRequest(Object asset)
        {
            _asset = asset;
        }

        public override bool isDone => Time.Frame > _frame;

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

        /// <summary>The file named by its path in the bundle, with extension.</summary>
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

    /// <summary>Finds an asset file in a folder by its path without extension (bundles: with it), ignoring case.</summary>
    internal static class AssetFiles
    {
        internal static TextAsset Load(string folder, string name, bool withExtension)
        {
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string rel = Path.GetRelativePath(folder, file).Replace('\\', '/');
                if (string.Equals(withExtension ? rel : Path.ChangeExtension(rel, null), name, StringComparison.OrdinalIgnoreCase))
                {
                    return new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
                }
            }
            return null;
        }
    }
}
