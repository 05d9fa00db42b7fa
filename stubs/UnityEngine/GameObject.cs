// Stand-in for Unity's engine: GameObject (components, activation, tags, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform _transform;
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _keep;
        internal bool _isAsset;
        private string _tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            _name = name;
            _transform = new Transform { _gameObject = this };
            _components.Add(_transform);
            Engine.Objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => _transform;

        public bool activeSelf => _activeSelf;

        /// <summary>True when this object and all its parents are active (never for a prefab asset).</summary>
        public bool activeInHierarchy => ActiveChain && !_transform.RootObject._isAsset;

        /// <summary>activeSelf of this object and all its parents.</summary>
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = _transform; t is not null; t = t._parent)
                {
                    if (!t._gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public string tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        /// <summary>Activates or deactivates; OnEnable/OnDisable run on the subtree whose state changes.</summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (activeInHierarchy != was)
            {
                Engine.Propagate(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component; on an active object its Awake and OnEnable run at once.</summary>
        public Component AddComponent(Type type)
        {
            return Engine.AddComponent(this, type);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T found && !c._destroyed)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>Depth first, this object first; inactive objects only when includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject go in Engine.Subtree(this, includeInactive))
            {
                T found = go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (GameObject go in Engine.Subtree(this, includeInactive))
            {
                foreach (Component c in go._components)
                {
                    if (c is T found && !c._destroyed)
                    {
                        list.Add(found);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// An active object by name, in creation order; a name with '/' is a path of parent names
        /// ending in the object's name (a leading '/' anchors it at a root).
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.Objects)
            {
                if (go._destroyed || !go.activeInHierarchy || go._name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = go._transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t._parent;
                    if (t is null || t._gameObject._name != parts[i])
                    {
                        break;
                    }
                }
                if (i < 0 && (!name.StartsWith("/") || t._parent is null))
                {
                    return go;
                }
            }
            return null;
        }
    }
}
