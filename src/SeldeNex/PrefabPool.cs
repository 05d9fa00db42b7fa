/*
 * Holds idle instances of one pooled component, kept inactive under a shared parent until handed
 * out. Init runs as a coroutine that fills the pool at a fixed interval and then calls the finish
 * callback; Get hands objects out from the front of the idle list, Return appends them at the
 * back, and Delete drops an idle one. Each object gets OnCreate once when instantiated, OnUse on
 * every Get and OnDelete on Return or Delete. OnDestroy destroys the idle objects and clears the
 * pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;

namespace SeldeNex
{
    /// <summary>
    /// 对象池
    /// </summary>
    public class PrefabPool
    {
        /// <summary>
        /// 父对象
        /// </summary>
        private Transform _transParent;

        /// <summary>
        /// 最小数量
        /// </summary>
        private int _minCount;
        /// <summary>
        /// 预设体
        /// </summary>
        private IPool _prefab;

        /// <summary>
        /// 创建间隔
        /// </summary>
        private float _createInterval;

        /// <summary>
        /// 池初始化完成后执行一些操作
        /// </summary>
        private Action _createFinish;

        /// <summary>
        /// 所属的对象池管理器
        /// </summary>
        private SimplePool _poolMgr;

        /// <summary>
        /// Idle objects only; an object handed out by Get is not tracked here until it is returned.
        /// </summary>
        private List<IPool> _stackPrefabPools = new List<IPool>();

        public PrefabPool(SimplePool simplePool, Transform parent)
        {
            _poolMgr = simplePool;
            _transParent = parent;
        }

        public IEnumerator Init<T>(T pre, Action createFinish, int defaultCreateNum = 10, int minCount = 1, float createInterval = 0.05f) where T : Component, IPool
        {
            _createFinish = createFinish;
            _minCount = minCount;
            _createInterval = createInterval;
            // Keeps the first IPool component on the prefab's GameObject as the template for every
            // instance.
            _prefab = pre.GetComponent<IPool>();
            for (int i = 0; i < defaultCreateNum; i++)
            {
                CreateGo();
                // Spreads instantiation over frames: ten objects 0.05 s apart take about half a
                // second before createFinish runs.
                yield return new WaitForSeconds(_createInterval);
            }
            if (_createFinish != null)
            {
                _createFinish();
            }
        }

        /// <summary>
        /// 初始化池中对象，会让对象调用OnCreate
        /// </summary>
        /// <returns></returns>
        IPool CreateGo()
        {
            if (_transParent == null)
            {
                DebugUtil.Error("创建对象失败,父对象为空不能创建", true);
                return null;
            }
            if (_prefab == null)
            {
                DebugUtil.Error("创建对象失败,原对象是空", true);
                return null;
            }
            // The clone starts inactive under the pool parent and joins the idle list.
            var go = GameObject.Instantiate(_prefab as Component);
            go.gameObject.SetActive(false);
            go.transform.SetParent(_transParent);
            var iPool = go as IPool;
            iPool.OnCreate(_poolMgr, this);
            _stackPrefabPools.Add(iPool);
            return iPool;
        }

        /// <summary>
        /// 从池外回到池中调用此方法，会让对象调用OnDelete
        /// </summary>
        /// <param name="pre"></param>
        public void Return<T>(T pre) where T : Component, IPool
        {
            pre.OnDelete();
            pre.gameObject.SetActive(false);
            pre.transform.SetParent(_transParent);
            // Returned objects go to the back, so Get hands out the longest-idle object first.
            _stackPrefabPools.Add(pre);
        }

        /// <summary>
        /// 获得一个池中对象，会让池调用OnUse
        /// </summary>
        /// <returns></returns>
        public IPool Get()
        {
            IPool pool = null;
            // Keeps at least _minCount idle: with minCount 1 and two idle objects the front one is
            // taken; with one idle, a new one is made instead.
            if (_stackPrefabPools.Count > _minCount)
            {
                pool = _stackPrefabPools[0];
                _stackPrefabPools.RemoveAt(0);
            }
            if (pool == null)
            {
                // CreateGo appends and the front object is taken, so with one idle object the list
                // goes 1 to 2 to 1 and the older instance is handed out.
                CreateGo();
                pool = _stackPrefabPools[0];
                _stackPrefabPools.RemoveAt(0);
            }
            if (pool != null)
            {
                pool.OnUse();
            }
            return pool;
        }

        /// <summary>
        /// 删除的对象池， 调用OnDelete
        /// </summary>
        /// <param name="pre"></param>
        public void Delete(IPool pre)
        {
            // Only idle objects are found; the match is told OnDelete and removed, but its
            // GameObject is not destroyed.
            for (int i = 0; i < _stackPrefabPools.Count; i++)
            {
                if (_stackPrefabPools[i] == pre)
                {
                    _stackPrefabPools[i].OnDelete();
                    _stackPrefabPools.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// prefab池摧毁调用该方法
        /// </summary>
        public void OnDestroy()
        {
            if (_transParent != null)
            {
                // The parent is shared with the manager's other pools: only this pool's idle
                // objects under it are destroyed.
                foreach (var idle in _stackPrefabPools)
                {
                    UnityEngine.Object.Destroy((idle as Component).gameObject);
                }
            }

            if (_prefab != null)
            {
                _prefab = null;
            }
            if (_stackPrefabPools != null)
            {
                _stackPrefabPools.Clear();
                _stackPrefabPools = null;
                // Unloads assets nothing references any more and forces a collection once the idle
                // instances are destroyed.
                Resources.UnloadUnusedAssets();
                GC.Collect();        
            }
            _poolMgr = null;
        }
    }
}
