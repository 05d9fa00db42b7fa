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

        public bool isEmpty
        {
            get { return _callbacks.Count == 0; }
        }

        public void Add(EventCallback0 callback)
        {
            if (callback != null && !_callbacks.Contains(callback))
            {
                _callbacks.Add(callback);
            }
        }

        public void Remove(EventCallback0 callback)
        {
            _callbacks.Remove(callback);
        }

        /// <summary>Replaces every callback with this one.</summary>
        public void Set(EventCallback0 callback)
        {
            _callbacks.Clear();
            Add(callback);
        }

        public void Clear()
        {
            _callbacks.Clear();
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

    /// <summary>Base UI object: name, visibility, geometry, scale, click event.</summary>
    public class GObject
    {
        public string name = string.Empty;
        public bool visible = true;
        public float x;
        public float y;
        public float pivotX;
        public float pivotY;
        public float scaleX = 1f;
        public float scaleY = 1f;
        private float _width;
        private float _height;
        private readonly EventListener _onClick = new EventListener();

        /// <summary>True for a child the stand-in made on first ask, whose kind the first as* conversion decides.</summary>
        internal bool madeOnAsk;

        public GComponent parent { get; internal set; }

        public bool isDisposed { get; private set; }

        public EventListener onClick
        {
            get { return _onClick; }
        }

        public virtual string text { get; set; }

        public virtual float width
        {
            get { return _width; }
            set { _width = value; }
        }

        public virtual float height
        {
            get { return _height; }
            set { _height = value; }
        }

        public Vector2 scale
        {
            get { return new Vector2(scaleX, scaleY); }
            set { SetScale(value.x, value.y); }
        }

        public void SetPosition(float xv, float yv, float zv)
        {
            x = xv;
            y = yv;
        }

        public void SetSize(float wv, float hv)
        {
            width = wv;
            height = hv;
        }

        public void SetPivot(float xv, float yv)
        {
            pivotX = xv;
            pivotY = yv;
        }

        public void SetScale(float xv, float yv)
        {
            scaleX = xv;
            scaleY = yv;
        }

        /// <summary>Sizes the object to the whole UI root.</summary>
        public void MakeFullScreen()
        {
            SetSize(GRoot.inst.width, GRoot.inst.height);
        }

        /// <summary>Tweens the scale to endValue over duration seconds of game time; stops if disposed.</summary>
        public Tweener TweenScale(Vector2 endValue, float duration)
        {
            return TweenManager.AddTweener(new Tweener(duration, () => !isDisposed, () =>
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
            other.visible = visible;
            other.x = x;
            other.y = y;
            other.text = text;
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

        public int numChildren
        {
            get { return _children.Count; }
        }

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
            Controller controller;
            if (!_controllers.TryGetValue(controllerName, out controller))
            {
                controller = new Controller(controllerName);
                _controllers.Add(controllerName, controller);
            }
            return controller;
        }

        public Transition GetTransition(string transitionName)
        {
            Transition transition;
            if (!_transitions.TryGetValue(transitionName, out transition))
            {
                transition = new Transition(transitionName, this);
                _transitions.Add(transitionName, transition);
            }
            return transition;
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
