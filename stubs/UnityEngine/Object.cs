// Stand-in for Unity's engine: Object (Unity null, Destroy, Instantiate, DontDestroyOnLoad, FindObjectOfType).
using System;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == compares like Unity; Equals/GetHashCode stay by reference
    /// <summary>
    /// Base of engine objects. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        internal bool _destroyed;
        internal string _name = string.Empty;

        /// <summary>A component's name is its GameObject's name.</summary>
        public string name
        {
            get { return this is Component c && c._gameObject is not null ? c._gameObject._name : _name; }
            set
            {
                if (this is Component c && c._gameObject is not null)
                {
                    c._gameObject._name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed;
            bool bNull = b is null || b._destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>Destroys a GameObject (with its children) or a component at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj._destroyed)
            {
                return;
            }
            Engine.PendingDestroys.Add(obj);
        }

        /// <summary>Clones a GameObject tree (or the tree of a component's GameObject) with its components.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is null || original._destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return (T)Cloner.Instantiate(original);
        }

        /// <summary>Keeps the root GameObject of target across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?._gameObject;
            if (go is null)
            {
                return;
            }
            if (go._transform._parent is not null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go._keep = true;
        }

        /// <summary>The first component of type T on an active GameObject, in creation order.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Engine.Components)
            {
                if (c is T found && !c._destroyed && c._gameObject.activeInHierarchy)
                {
                    return found;
                }
            }
            return null;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
#pragma warning restore CS0660, CS0661

    /// <summary>A data asset object.</summary>
    public class ScriptableObject : Object
    {
    }
}
