// Stand-in for FairyGUI's display objects: GObject, GComponent, GButton, GTextField and click events.
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using UnityEngine;

namespace FairyGUI
{
    public delegate void EventCallback0();

    /// <summary>A list of callbacks for one event (e.g. onClick); Call() fires them in order.</summary>
    public class EventListener
    {
        private readonly List<EventCallback0> _callbacks = new List<EventCallback0>();

        public void Add(EventCallback0 callback)
        {
            _callbacks.Add(callback);
        }

        /// <summary>Fires the event, as a click of the object does.</summary>
        public void Call()
        {
            foreach (EventCallback0 callback in _callbacks.ToArray())
            {
                callback();
            }
        }
    }

    /// <summary>
    /// Base UI object: name, visibility, scale, click event. Nothing is drawn, so position, size and
    /// pivot are not kept.
    /// </summary>
    public class GObject
    {
        public string name = string.Empty;
        public bool visible = true;
        public float scaleX = 1f;
        public float scaleY = 1f;

        /// <summary>True for a child the stand-in made on first ask, whose kind the first as* conversion decides.</summary>
        internal bool madeOnAsk;

        public GComponent parent { get; internal set; }

        public bool isDisposed { get; private set; }

        public EventListener onClick { get; } = new EventListener();

        public string text { get; set; }

        public Vector2 scale
        {
            get { return new Vector2(scaleX, scaleY); }
            set { SetScale(value.x, value.y); }
        }

        public void SetPosition(float xv, float yv, float zv)
        {
        }

        public void SetSize(float wv, float hv)
        {
        }

        public void SetPivot(float xv, float yv)
        {
        }

        public void SetScale(float xv, float yv)
        {
            scaleX = xv;
            scaleY = yv;
        }

        public void MakeFullScreen()
        {
        }

        /// <summary>Tweens the scale to endValue over duration seconds of game time; stops if disposed.</summary>
        public Tweener TweenScale(Vector2 endValue, float duration)
        {
            return TweenManager.Add(new Tweener(duration, () => !isDisposed, () =>
            {
                Vector2 start = scale;
                return t => scale = VectorLerp.Lerp(start, endValue, t);
            }));
        }

        public GComponent asCom
        {
            get { return this as GComponent; }
        }

        public GButton asButton
        {
            get { return this as GButton; }
        }

        public GTextField asTextField
        {
            get { return this as GTextField ?? Become<GTextField>(); }
        }

        public virtual void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;
            if (parent != null)
            {
                parent.RemoveChild(this);
            }
        }

        /// <summary>A child made on first ask turns into the kind the caller converts it to.</summary>
        private T Become<T>() where T : GObject, new()
        {
            if (!madeOnAsk || parent == null)
            {
                return null;
            }
            T other = new T();
            other.name = name;
            parent.ReplaceChild(this, other);
            return other;
        }
    }

    /// <summary>Container with named children, controllers and transitions (each made on first ask).</summary>
    public class GComponent : GObject
    {
        private readonly List<GObject> _children = new List<GObject>();
        private readonly Dictionary<string, Controller> _controllers = new Dictionary<string, Controller>();
        private readonly Dictionary<string, Transition> _transitions = new Dictionary<string, Transition>();

        /// <summary>The child of that name; made (as a button) when it does not exist yet.</summary>
        public GObject GetChild(string childName)
        {
            foreach (GObject child in _children)
            {
                if (child.name == childName)
                {
                    return child;
                }
            }
            GButton made = new GButton();
            made.name = childName;
            made.madeOnAsk = true;
            return AddChild(made);
        }

        public GObject AddChild(GObject child)
        {
            if (child.parent != null)
            {
                child.parent.RemoveChild(child);
            }
            _children.Add(child);
            child.parent = this;
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            if (_children.Remove(child))
            {
                child.parent = null;
            }
            return child;
        }

        internal void ReplaceChild(GObject old, GObject replacement)
        {
            int index = _children.IndexOf(old);
            _children[index] = replacement;
            replacement.parent = this;
            old.parent = null;
        }

        public Controller GetController(string controllerName)
        {
            return MadeOnAsk(_controllers, controllerName);
        }

        public Transition GetTransition(string transitionName)
        {
            return MadeOnAsk(_transitions, transitionName);
        }

        private static T MadeOnAsk<T>(Dictionary<string, T> made, string key) where T : new()
        {
            T value;
            if (!made.TryGetValue(key, out value))
            {
                value = new T();
                made.Add(key, value);
            }
            return value;
        }

        public override void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            foreach (Transition transition in _transitions.Values)
            {
                transition.Stop();
            }
            foreach (GObject child in _children.ToArray())
            {
                child.Dispose();
            }
            base.Dispose();
        }
    }

    /// <summary>Button: title and selected state.</summary>
    public class GButton : GComponent
    {
        public bool selected;

        public string title
        {
            get { return text; }
            set { text = value; }
        }
    }

    /// <summary>Text label.</summary>
    public class GTextField : GObject
    {
    }
}
