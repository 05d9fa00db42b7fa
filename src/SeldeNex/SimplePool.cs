using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeldeNex
{
    /// <summary>
    /// 简单对象池管理类
    /// </summary>
    public class SimplePool
    {
        /// <summary>
        /// All PrefabPools of this manager share this parent; each PrefabPool destroys only its own
        /// idle objects in OnDestroy.
        /// </summary>
        protected Transform _parent;
        public MonoBehaviour Mgr;

        /// <summary>
        /// One pool per component type: two prefabs with the same script type cannot both have a
        /// pool.
        /// </summary>
        protected Dictionary<Type, PrefabPool> _dicPrefab = new Dictionary<Type, PrefabPool>();

        public SimplePool(MonoBehaviour mgr, Transform parent)
        {
            Mgr = mgr;
            _parent = parent;
        }

        /// <summary>
        /// 创建对象池
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pre"></param>
        /// <param name="createFinish"></param>
        /// <param name="defaultCreateNum"></param>
        /// <param name="minCount"></param>
        /// <param name="createInterval"></param>
        public virtual void CreatePool<T>(T pre, Action createFinish = null, int defaultCreateNum = 10, int minCount = 1, float createInterval = 0.05f) where T : Component, IPool
        {
            // A second create for the same type is ignored and logged, keeping the first pool's
            // prefab.
            if (_dicPrefab.ContainsKey(typeof(T)))
            {
                DebugUtil.Error("当前已经有一个对象池：" + typeof(T).ToString(), true);
                return;
            }
            var prefabPool = new PrefabPool(this, _parent);
            // Mgr runs the fill coroutine, so the pool is registered at once but fills over
            // several frames; an early GetGo creates objects on demand.
            Mgr.StartCoroutine(prefabPool.Init(pre, createFinish, defaultCreateNum, minCount, createInterval));
            _dicPrefab.Add(typeof(T), prefabPool);
        }

        /// <summary>
        /// 销毁对象池
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public virtual void DestroyPool<T>()
        {
            // Removed from the dictionary before OnDestroy, so later calls for this type return
            // null or do nothing.
            if (_dicPrefab.ContainsKey(typeof(T)))
            {
                var pool = _dicPrefab[typeof(T)];
                _dicPrefab.Remove(typeof(T));
                pool.OnDestroy();
                pool = null;
            }
        }

        /// <summary>
        /// 从对象池中获取一个对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public virtual T GetGo<T>() where T : Component, IPool
        {
            PrefabPool pool = null;
            // Pools are keyed by the static type T, so calls must use the same type the pool was
            // created with.
            _dicPrefab.TryGetValue(typeof(T), out pool);
            if (pool != null)
            {
                return pool.Get() as T;
            }
            return null;
        }

        /// <summary>
        /// 将一个对象回收到对象池中
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pre"></param>
        public virtual void ReturnGo<T>(T pre) where T : Component, IPool
        {
            if (pre == null)
            {
                return;
            }
            PrefabPool pool = null;
            _dicPrefab.TryGetValue(typeof(T), out pool);
            if (pool != null)
            {
                pool.Return(pre);
            }
        }


        /// <summary>
        /// 将一个对象从对象池删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pre"></param>
        public virtual void Delete<T>(T pre) where T : Component, IPool
        {
            if (pre == null)
            {
                return;
            }
            PrefabPool pool = null;
            _dicPrefab.TryGetValue(typeof(T), out pool);
            if (pool != null)
            {
                pool.Delete(pre);
            }
        }

        /// <summary>
        /// 销毁对象池
        /// </summary>
        public void OnDestroy()
        {
            foreach (var pool in _dicPrefab.Values)
            {
                if (Mgr != null)
                {
                    // Stops every coroutine on Mgr, including unrelated ones, not only the pool
                    // fill coroutines.
                    Mgr.StopAllCoroutines();
                }
                // Each pool destroys its own idle objects; the shared parent stays.
                pool.OnDestroy();
            }
            _dicPrefab.Clear();
        }
    }
}
