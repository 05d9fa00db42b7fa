// Stand-in for Unity's engine: GameObject (components, activation, tags, Find).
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

        public GameObject(string name)
        {
            _name = name;
            _transform = new Transform { _gameObject = this };
            _components.Add(_transform);
            Engine.Objects.Add(this);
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

        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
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

        /// <summary>Adds a component; on an active object its Awake and OnEnable run at once.</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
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

        /// <summary>An active object by name, in creation order.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (go._name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
