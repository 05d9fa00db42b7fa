// Stand-in for Unity's engine: the runtime behind objects (registry, messages, activation, destruction, cloning, scenes, frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Engine internals: everything live, in creation order, and the frame loop.</summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> Timers = new List<InvokeTimer>();
        internal static readonly List<Object> PendingDestroys = new List<Object>();
        internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        internal static string ActiveScene = string.Empty;
        internal static bool InFrame;

        internal const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, bool), MethodInfo> _methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static readonly HashSet<Component> _deferred = new HashSet<Component>();
        private static bool _deferring;
        private static string _pendingScene;
        private static bool _loading;

        // ---- components and messages ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go._destroyed)
            {
                throw new InvalidOperationException("The GameObject '" + go._name + "' has been destroyed.");
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type == typeof(RectTransform) && !(go._transform is RectTransform) ? ReplaceTransform(go, new RectTransform()) : go._transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (go.activeInHierarchy)
            {
                Wake(c);
            }
            return c;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c._gameObject = go;
            go._components.Add(c);
            Components.Add(c);
        }

        /// <summary>Puts t in place of go's transform, keeping values, parent, sibling place and children.</summary>
        internal static Transform ReplaceTransform(GameObject go, Transform t)
        {
            Transform old = go._transform;
            t._gameObject = go;
            t.CopyValuesFrom(old);
            t._parent = old._parent;
            if (old._parent is not null)
            {
                old._parent._children[old._parent._children.IndexOf(old)] = t;
            }
            t._children = old._children;
            foreach (Transform child in t._children)
            {
                child._parent = t;
            }
            old._children = new List<Transform>();
            old._destroyed = true;
            go._components[0] = t;
            go._transform = t;
            return t;
        }

        /// <summary>The most derived method of that name (private ones included) without parameters, or with one when withArg.</summary>
        private static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (_methods.TryGetValue((type, name, withArg), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(AllInstance))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && (count == 0 || (withArg && count == 1)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            _methods[(type, name, withArg)] = found;
            return found;
        }

        /// <summary>Calls the message on c if it has it; an exception is logged, as Unity does.</summary>
        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, false);
            if (m != null)
            {
                Call(c, m, null);
            }
        }

        /// <summary>Calls the message with its argument (or without, when the method takes none).</summary>
        internal static void Send(Component c, string message, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), message, true);
            if (m != null)
            {
                Call(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }

        private static void Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// <summary>Sends a message (with its argument when given) to every awake component on an active object.</summary>
        internal static void Broadcast(string message, params object[] arg)
        {
            foreach (Component c in Components.ToArray())
            {
                if (c._awoken && !c._destroyed && c._gameObject.activeInHierarchy)
                {
                    if (arg.Length == 0)
                    {
                        Send(c, message);
                    }
                    else
                    {
                        Send(c, message, arg[0]);
                    }
                }
            }
        }

        // ---- activation ----

        /// <summary>Awake (once) and OnEnable (when enabled) for a component on an active object.</summary>
        internal static void Wake(Component c)
        {
            if (c._destroyed)
            {
                return;
            }
            if (_deferring)
            {
                _deferred.Add(c);
                return;
            }
            if (!c._gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c._awoken)
            {
                c._awoken = true;
                Send(c, "Awake");
            }
            if (!c._destroyed && !c._live && c.IsEnabled && c._gameObject.activeInHierarchy)
            {
                c._live = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Sleep(Component c)
        {
            if (c._live)
            {
                c._live = false;
                Send(c, "OnDisable");
            }
        }

        /// <summary>Runs activation (or deactivation) over go and its descendants that are active themselves.</summary>
        internal static void Propagate(GameObject go, bool active)
        {
            foreach (GameObject g in Subtree(go, false, true))
            {
                foreach (Component c in g._components.ToArray())
                {
                    if (active)
                    {
                        Wake(c);
                    }
                    else
                    {
                        Sleep(c);
                        if (c is MonoBehaviour mb)
                        {
                            StopCoroutines(mb);
                        }
                    }
                }
            }
        }

        /// <summary>go and its descendants, depth first; without includeInactive, inactive objects and their children are left out.</summary>
        internal static List<GameObject> Subtree(GameObject go, bool includeInactive, bool skipRootCheck = false)
        {
            var list = new List<GameObject>();
            if (includeInactive || skipRootCheck || go.ActiveChain)
            {
                AddSubtree(go, includeInactive, list);
            }
            return list;
        }

        private static void AddSubtree(GameObject go, bool includeInactive, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (includeInactive || child._gameObject._activeSelf)
                {
                    AddSubtree(child._gameObject, includeInactive, list);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in Coroutines)
            {
                if (ReferenceEquals(co.Owner, mb))
                {
                    co.Done = true;
                }
            }
        }

        // ---- destruction ----

        /// <summary>Destroys at once: OnDisable, then OnDestroy (for awoken scripts), then Unity null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> all = Subtree(go, true);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g._components.ToArray())
                    {
                        Sleep(c);
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g._components.ToArray())
                    {
                        if (c._awoken && !c._destroyed)
                        {
                            Send(c, "OnDestroy");
                        }
                    }
                }
                foreach (GameObject g in all)
                {
                    g._destroyed = true;
                    foreach (Component c in g._components)
                    {
                        c._destroyed = true;
                    }
                }
                go._transform._parent?._children.Remove(go._transform);
            }
            else if (obj is Component c)
            {
                Sleep(c);
                if (c._awoken)
                {
                    Send(c, "OnDestroy");
                }
                c._destroyed = true;
                c._gameObject._components.Remove(c);
            }
            Objects.RemoveAll(o => o._destroyed);
            Components.RemoveAll(o => o._destroyed);
            Timers.RemoveAll(t => t.Owner._destroyed);
            foreach (Coroutine co in Coroutines)
            {
                co.Done |= co.Owner._destroyed;
            }
        }

        // ---- scenes ----

        /// <summary>Loads now when called by the host, at the end of the frame when called by a script.</summary>
        internal static void RequestScene(string name)
        {
            _pendingScene = name;
            if (!InFrame)
            {
                LoadPendingScene();
            }
        }

        private static void LoadPendingScene()
        {
            if (_loading)
            {
                return;
            }
            _loading = true;
            try
            {
                while (_pendingScene != null)
                {
                    string name = _pendingScene;
                    _pendingScene = null;
                    foreach (GameObject go in Objects.ToArray())
                    {
                        if (go._transform._parent is null && !go._keep && !go._isAsset)
                        {
                            DestroyNow(go);
                        }
                    }
                    ActiveScene = name;
                    // A name with no registered builder still destroys the old scene's root
                    // objects and becomes the active scene, which leaves the scene empty. Unity
                    // instead logs an error and loads nothing for a scene it cannot find.
                    if (Builders.TryGetValue(name, out Action build))
                    {
                        Build(build);
                    }
                }
            }
            finally
            {
                _loading = false;
            }
        }

        /// <summary>
        /// Runs a scene builder; as in a scene load, Awake/OnEnable of what it makes run after it
        /// returns (in creation order), so fields it sets are in place by then.
        /// </summary>
        private static void Build(Action build)
        {
            _deferring = true;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            _deferring = false;
            Component[] waiting = Components.FindAll(_deferred.Contains).ToArray();
            _deferred.Clear();
            foreach (Component c in waiting)
            {
                Wake(c);
            }
        }

        // ---- frame loop ----

        internal static void RunFrame(float step)
        {
            Time.Frame++;
            Time.UnscaledDelta = step;
            Time.RealTime += step;
            Time.Delta = step * Time.timeScale;
            Time.GameTime += Time.Delta;
            InFrame = true;
            try
            {
                foreach (Component c in Components.ToArray())
                {
                    if (c._live && !c._started && !c._destroyed)
                    {
                        c._started = true;
                        Send(c, "Start");
                    }
                }
                // FixedUpdate runs exactly once per frame whenever the time scale is above zero.
                // Unity instead runs it on a fixed timestep, so it can run zero, one or several
                // times in a frame depending on how much time has passed.
                if (Time.timeScale > 0f)
                {
                    SendToRunning("FixedUpdate");
                }
                SendToRunning("Update");
                RunTimers();
                foreach (Coroutine co in Coroutines.ToArray())
                {
                    if (co.Ready)
                    {
                        co.Resume();
                    }
                }
                SendToRunning("LateUpdate");
                foreach (Coroutine co in Coroutines.ToArray())
                {
                    if (!co.Done && co.Wait is WaitForEndOfFrame)
                    {
                        co.Resume();
                    }
                }
                Coroutines.RemoveAll(co => co.Done);
                foreach (Object obj in PendingDestroys.ToArray())
                {
                    PendingDestroys.Remove(obj);
                    DestroyNow(obj);
                }
                PendingDestroys.RemoveAll(o => o._destroyed);
            }
            finally
            {
                InFrame = false;
            }
            LoadPendingScene();
        }

        private static void SendToRunning(string message)
        {
            foreach (Component c in Components.ToArray())
            {
                if (c._live && c._started && !c._destroyed)
                {
                    Send(c, message);
                }
            }
        }

        private static void RunTimers()
        {
            foreach (InvokeTimer t in Timers.ToArray())
            {
                if (t.Owner._destroyed || Time.GameTime + 1e-6 < t.Due)
                {
                    continue;
                }
                t.Due += t.Rate;
                MethodInfo m = FindMethod(t.Owner.GetType(), t.Method, false);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + t.Owner.GetType().Name + "." + t.Method + " couldn't be called.");
                    continue;
                }
                Call(t.Owner, m, null);
            }
        }

        internal static void Reset()
        {
            InFrame = false;
            _pendingScene = null;
            _deferring = false;
            _deferred.Clear();
            foreach (GameObject go in Objects.ToArray())
            {
                if (go._transform._parent is null)
                {
                    DestroyNow(go);
                }
            }
            Objects.Clear();
            Components.Clear();
            Coroutines.Clear();
            Timers.Clear();
            PendingDestroys.Clear();
            ActiveScene = string.Empty;
        }
    }

    /// <summary>Instantiate: a deep copy of a GameObject tree.</summary>
    internal static class Cloner
    {
        /// <summary>
        /// Copies the tree with its components. Field values are copied; references to objects of
        /// the copied tree point at their copies; arrays and lists are new; delegates are not copied;
        /// other objects are shared unless the copy's constructor made its own.
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original)._gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(src, null, map, pairs);
            root._name = src._name + "(Clone)";
            root._transform._localPosition = src._transform.position;
            root._transform._localRotation = src._transform.rotation;
            foreach ((Component from, Component to) in pairs)
            {
                // Every instance field declared on the script's own types is copied, including
                // private fields without SerializeField. Unity's Instantiate copies only
                // serialized fields and leaves the rest at whatever the new object's field
                // initializers give.
                for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Engine.AllInstance))
                    {
                        CopyField(f, from, to, map);
                    }
                }
            }
            foreach (GameObject go in Engine.Subtree(root, false))
            {
                foreach (Component c in go._components.ToArray())
                {
                    Engine.Wake(c);
                }
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src._name);
            go._activeSelf = src._activeSelf;
            go.tag = src.tag;
            if (src._transform is RectTransform)
            {
                Engine.ReplaceTransform(go, new RectTransform());
            }
            go._transform.CopyValuesFrom(src._transform);
            map[src] = go;
            map[src._transform] = go._transform;
            if (parent is not null)
            {
                go._transform._parent = parent._transform;
                parent._transform._children.Add(go._transform);
            }
            foreach (Component from in src._components)
            {
                if (from is Transform || from._destroyed)
                {
                    continue;
                }
                var to = (Component)Activator.CreateInstance(from.GetType(), true);
                Engine.Attach(go, to);
                if (from is Behaviour b)
                {
                    ((Behaviour)to)._enabled = b._enabled;
                }
                map[from] = to;
                pairs.Add((from, to));
            }
            foreach (Transform child in src._transform._children.ToArray())
            {
                CloneTree(child._gameObject, go, map, pairs);
            }
            return go;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;
        }

        private static void CopyField(FieldInfo f, object from, object to, Dictionary<Object, Object> map)
        {
            Type type = f.FieldType;
            object value = f.GetValue(from);
            if (value == null || typeof(Delegate).IsAssignableFrom(type))
            {
                return;
            }
            if (value is Array array && array.Rank == 1)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                f.SetValue(to, copy);
            }
            else if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                f.SetValue(to, copy);
            }
            else if (value is Object || type.IsValueType || value is string || f.GetValue(to) == null)
            {
                // A field holding a plain C# object (not a Unity object, array or List) ends up
                // sharing the original's instance whenever the copy's constructor left that field
                // null. In Unity, each clone gets its own instance of a serializable class.
                f.SetValue(to, Remap(value, map));
            }
        }
    }
}
