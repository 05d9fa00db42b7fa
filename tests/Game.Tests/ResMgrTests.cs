/*
 * Exercises ResMgr on a "GameManager" object that also carries AppMgr. Loads by name finish in a
 * later frame, and several requests for one name are merged into one load. Results are cached
 * where GetPreLoadAsset reads them. Cached entries are released by scope through PushAssetStack
 * and PopAssetStack, or dropped one at a time by DeleteAsset. Bundle loads read a folder that the
 * tests write under the streaming assets path and that Dispose deletes. An unknown name and a
 * missing bundle both answer the listener with null and log an error naming the asset or folder.
 */
using System.Collections.Generic;
using System.IO;
using SeldeNex;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>ResMgr loads by name from Resources (res table) or an asset bundle (ver table).</summary>
    public class ResMgrTests : GameTest
    {
        // ver.txt: "Notice|.txt|notice" → bundle folder "notice" holding "Notice.txt".
        private static readonly string BundleFolder = Path.Combine(Application.streamingAssetsPath, "AbPrefab", "Android", "notice");

        /// <summary>
        /// xUnit builds the class once per test, so each test gets its own GameManager and an empty
        /// cache.
        /// </summary>
        private readonly ResMgr _res;

        public ResMgrTests()
        {
            // As GameMgr.StartGame adds them.
            var go = new GameObject("GameManager");
            go.AddComponent<AppMgr>();
            _res = go.AddComponent<ResMgr>();
        }

        public override void Dispose()
        {
            // The folder must be gone after each test, because MissingBundleAnswersNull expects no
            // bundle on disk.
            if (Directory.Exists(BundleFolder))
            {
                Directory.Delete(BundleFolder, true);
            }
            base.Dispose();
        }

        [Fact]
        public void LoadByNameMergesCallsForOneNameAndCachesTheAsset()
        {
            var got = new List<Object>();
            _res.Load("UnLockedGameCfg", a => got.Add(a), typeof(TextAsset));
            _res.Load("UnLockedGameCfg", a => got.Add(a), typeof(TextAsset));
            // Neither listener runs before a frame passes, even though two loads were asked for.
            Assert.Empty(got);

            EngineHost.RunFrames(3);

            Assert.Equal(2, got.Count);
            // Both listeners receive the same object, so one load served both calls.
            Assert.Same(got[0], got[1]);
            Assert.Contains("Price", ((TextAsset)got[0]).text);
            Assert.Same(got[0], _res.GetPreLoadAsset("UnLockedGameCfg"));

            Object cached = null;
            // With the asset cached, the listener runs at once, since no frame is run between the
            // Load and the check.
            _res.Load("UnLockedGameCfg", a => cached = a, typeof(TextAsset));
            Assert.Same(got[0], cached);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ResourcesLoadReachesItsListenerInALaterFrameSyncOrAsync(bool isAsync)
        {
            Object got = null;
            _res.Load("English", a => got = a, typeof(TextAsset), false, isAsync);
            // In both the sync and the async case the first frame is not enough; the listener
            // fires only on the second frame.
            EngineHost.RunFrame();
            Assert.Null(got);
            EngineHost.RunFrame();
            Assert.IsType<TextAsset>(got);
        }

        [Fact]
        public void UnknownNameAnswersNullAndLogsAnError()
        {
            bool called = false;
            Object got = new TextAsset("x");
            // For an unknown name the listener is called right away, with no frame run, and
            // nothing is cached under that name.
            _res.Load("NoSuchAsset", a => { called = true; got = a; }, typeof(TextAsset));
            Assert.True(called);
            Assert.Null(got);
            Assert.Null(_res.GetPreLoadAsset("NoSuchAsset"));
            Assert.Contains(Logs, l => l.StartsWith("Error") && l.Contains("NoSuchAsset"));
        }

        [Fact]
        public void PopAssetStackReleasesTheScopesAssetsButKeepsKeptOnes()
        {
            _res.PushAssetStack();
            _res.Load("Chinese", null, typeof(TextAsset));
            // The fourth argument true marks "English" as kept; both loads pass a null listener
            // and still fill the cache.
            _res.Load("English", null, typeof(TextAsset), true);
            EngineHost.RunFrames(3);
            Assert.NotNull(_res.GetPreLoadAsset("Chinese"));

            // Popping the scope drops "Chinese", which was loaded inside it, but not the kept
            // "English".
            _res.PopAssetStack();

            Assert.Null(_res.GetPreLoadAsset("Chinese"));
            Assert.NotNull(_res.GetPreLoadAsset("English"));
        }

        [Fact]
        public void AssetAddedToAnInnerScopeStaysUntilTheOuterScopesArePopped()
        {
            // The load opens the first scope.
            _res.Load("Chinese", null, typeof(TextAsset));
            EngineHost.RunFrames(3);
            _res.PushAssetStack();
            _res.PushAssetStack();
            // "Chinese" is now registered in the innermost of three scopes: the one the load
            // opened and the two pushed here.
            _res.AddAssetToName("Chinese");

            _res.PopAssetStack();
            // After the inner pop the asset is still present, because the first scope still holds
            // it.
            Assert.NotNull(_res.GetPreLoadAsset("Chinese"));
            _res.PopAssetStack();
            _res.PopAssetStack();
            // Only after all three scopes are popped is the asset released.
            Assert.Null(_res.GetPreLoadAsset("Chinese"));
        }

        [Fact]
        public void DeleteAssetDropsTheCacheSoTheNextLoadReads()
        {
            Object first = null;
            _res.Load("English", a => first = a, typeof(TextAsset));
            EngineHost.RunFrames(3);
            // Deleting empties the cache, so the next Load cannot answer at once and must read the
            // asset again.
            _res.DeleteAsset("English");
            Assert.Null(_res.GetPreLoadAsset("English"));

            Object second = null;
            _res.Load("English", a => second = a, typeof(TextAsset));
            Assert.Null(second);
            EngineHost.RunFrames(3);
            Assert.NotNull(second);
            // The second read yields a new object rather than the deleted one.
            Assert.NotSame(first, second);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void VerTableNameLoadsFromTheAssetBundle(bool isAsync)
        {
            Directory.CreateDirectory(BundleFolder);
            // The file matches the "notice" folder and "Notice.txt" name that the ver table maps
            // "Notice" to.
            File.WriteAllText(Path.Combine(BundleFolder, "Notice.txt"), "bundle notice");

            Object got = null, second = null;
            // The type argument is null here, and the text asset still comes back from the bundle.
            _res.Load("Notice", a => got = a, null, false, isAsync);
            _res.Load("Notice", a => second = a, null, false, isAsync);

            // Both calls are served by one load of the bundle.
            Assert.True(RunUntil(() => got != null && second != null, 5f));
            Assert.Equal("bundle notice", ((TextAsset)got).text);
            Assert.Same(got, second);
            Assert.Same(got, _res.GetPreLoadAsset("Notice"));
        }

        [Fact]
        public void BundleAssetLoadedWithNoListenerIsPreloaded()
        {
            Directory.CreateDirectory(BundleFolder);
            File.WriteAllText(Path.Combine(BundleFolder, "Notice.txt"), "bundle notice");

            // Loading with only a name registers no listener, yet the bundle asset still lands in
            // the cache.
            _res.Load("Notice");

            Assert.True(RunUntil(() => _res.GetPreLoadAsset("Notice") != null, 5f));
        }

        [Fact]
        public void MissingBundleAnswersNull()
        {
            bool called = false;
            Object got = new TextAsset("x");
            _res.Load("Notice", a => { called = true; got = a; });

            Assert.True(RunUntil(() => called, 5f));
            Assert.Null(got);
            // The logged error names the lower-case bundle folder "notice", not the asset name.
            Assert.Contains(Logs, l => l.StartsWith("Error") && l.Contains("notice"));
        }
    }
}
