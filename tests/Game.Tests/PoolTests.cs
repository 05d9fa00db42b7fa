/*
 * Tests SimplePool with a PoolItem prefab whose counters record each OnCreate, OnUse and OnDelete
 * call. Every pool shares the "BallPool" parent, which holds the idle objects, and is owned by a
 * PoolOwner component. CreatePool fills a pool over several frames and then calls its completion
 * callback, which sets _filled. GetGo hands out idle objects oldest first and keeps minCount of
 * them idle as a reserve by creating a new one. ReturnGo and Delete act on objects the pool holds,
 * and DestroyPool removes one type's objects.
 */
using System.Collections.Generic;
using SeldeNex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A pooled object as a game would write one: it counts the pool's calls.</summary>
    public class PoolItem : MonoBehaviour, IPool
    {
        public int Created;
        public int Used;
        public int Deleted;

        /// <summary>
        /// Called once for each object the pool instantiates; it is never called again when an
        /// object is reused.
        /// </summary>
        public void OnCreate(SimplePool simplePool, PrefabPool prefabPool) => Created++;

        public void OnUse() => Used++;

        public void OnDelete() => Deleted++;
    }

    /// <summary>A second pooled type, sharing the pools' parent.</summary>
    public class OtherPoolItem : PoolItem
    {
    }

    /// <summary>The manager whose coroutines fill the pools.</summary>
    public class PoolOwner : MonoBehaviour
    {
    }

    /// <summary>SimplePool/PrefabPool create over frames, get with a reserve, return, delete, destroy.</summary>
    public class PoolTests : GameTest
    {
        private readonly Transform _parent;
        private readonly SimplePool _pool;
        private readonly PoolItem _prefab;
        /// <summary>
        /// Set only by the completion callback passed to CreatePool, so it shows when filling has
        /// finished.
        /// </summary>
        private bool _filled;

        public PoolTests()
        {
            _parent = new GameObject("BallPool").transform;
            // The PoolOwner component is handed to the pool along with the parent that idle
            // objects are kept under.
            _pool = new SimplePool(new GameObject("Mgr").AddComponent<PoolOwner>(), _parent);
            _prefab = EngineHost.NewPrefab("Ball").AddComponent<PoolItem>();
        }

        private void Fill(int count, int minCount)
        {
            // Creates count objects and keeps minCount of them idle as a reserve; the pool fills
            // over time rather than all at once.
            _pool.CreatePool(_prefab, () => _filled = true, count, minCount, 0.1f);
        }

        [Fact]
        public void PoolFillsOverFramesAndHandsOutKeepingItsReserve()
        {
            Fill(3, 1);
            EngineHost.RunFrame();
            Assert.False(_filled);
            // After one frame the pool holds fewer than three objects and the callback has not
            // run.
            Assert.True(_parent.childCount < 3);

            EngineHost.RunSeconds(0.5f);
            Assert.True(_filled);
            Assert.Equal(3, _parent.childCount);

            var got = new List<PoolItem>();
            for (int i = 0; i < 3; i++)
            {
                got.Add(_pool.GetGo<PoolItem>());
            }

            // The third Get found only the reserve: a new one was made to keep it.
            Assert.Equal(4, _parent.childCount);
            // The three Gets handed out three distinct objects, and each one saw exactly one
            // OnUse.
            Assert.Equal(3, new HashSet<PoolItem>(got).Count);
            Assert.All(got, g => Assert.Equal(1, g.Used));
            // The object made to keep the reserve is the last child, index 3, and was not handed
            // out.
            var reserve = _parent.GetChild(3).GetComponent<PoolItem>();
            Assert.DoesNotContain(reserve, got);
            // Each handed-out object was created once, so none of them was rebuilt.
            Assert.All(got, g => Assert.Equal(1, g.Created));
        }

        [Fact]
        public void ReturnedObjectIsResetAndHandedOutAfterOlderIdleOnes()
        {
            Fill(2, 1);
            EngineHost.RunSeconds(0.5f);
            var first = _pool.GetGo<PoolItem>();
            // The caller takes the object out of the pool and activates it, as a game would before
            // returning it.
            first.transform.SetParent(null);
            first.gameObject.SetActive(true);

            // Returning calls OnDelete, deactivates the object and puts it back under the pool's
            // parent.
            _pool.ReturnGo(first);

            Assert.Equal(1, first.Deleted);
            Assert.False(first.gameObject.activeSelf);
            Assert.Same(_parent, first.transform.parent);
            // A returned object is queued behind older idle ones: the next Get hands out the one
            // already waiting, and the Get after that hands out first.
            var next = _pool.GetGo<PoolItem>();
            Assert.NotSame(first, next);
            Assert.Same(first, _pool.GetGo<PoolItem>());
        }

        [Fact]
        public void DeleteTakesOnlyIdleObjectsOut()
        {
            Fill(3, 1);
            EngineHost.RunSeconds(0.5f);
            var inUse = _pool.GetGo<PoolItem>();
            // Child 0 was handed out first, so child 1 is still idle.
            var idle = _parent.GetChild(1).GetComponent<PoolItem>();

            // Delete ignores an object that is handed out, so inUse never gets OnDelete.
            _pool.Delete(inUse);
            _pool.Delete(idle);

            Assert.Equal(0, inUse.Deleted);
            Assert.Equal(1, idle.Deleted);
            // Only one idle object is left, the reserve: the next Get makes a new one.
            _pool.GetGo<PoolItem>();
            Assert.Equal(4, _parent.childCount);
        }

        [Fact]
        public void SecondPoolForATypeIsRefusedAndDestroyPoolEndsOnlyIt()
        {
            Fill(1, 0);
            // A second pool for a type that already has one is refused with a logged error and
            // creates none of its five objects.
            _pool.CreatePool(EngineHost.NewPrefab("Other").AddComponent<PoolItem>(), null, 5);
            Assert.Contains(Logs, l => l.StartsWith("Error") && l.Contains("PoolItem"));
            // OtherPoolItem derives from PoolItem but gets its own pool, so pools are kept per
            // exact type.
            _pool.CreatePool(EngineHost.NewPrefab("Brick").AddComponent<OtherPoolItem>(), null, 1, 0);
            EngineHost.RunSeconds(0.5f);
            // The parent holds one Ball and one Brick; the refused pool added nothing.
            Assert.Equal(2, _parent.childCount);
            Assert.Equal("Ball(Clone)", _parent.GetChild(0).name);

            _pool.DestroyPool<PoolItem>();
            // Unity destroys objects at the end of the frame, so one frame is run before the
            // children are counted.
            EngineHost.RunFrame();

            // The other type's pool keeps the shared parent and its objects.
            Assert.Equal("Brick(Clone)", _parent.GetChild(0).name);
            Assert.Equal(1, _parent.childCount);
            // Once its pool is destroyed, a type can no longer be got and null comes back.
            Assert.Null(_pool.GetGo<PoolItem>());
        }
    }
}
