// Stand-in for FairyGUI's Window and GRoot (the UI root that shows windows and holds the content scale).
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Popup window: the first Show runs OnInit, every Show that puts it on the root runs OnShown,
    /// Hide takes it off the root and runs OnHide.
    /// </summary>
    public class Window : GComponent
    {
        private GComponent _contentPane;
        private bool _inited;

        public GComponent contentPane
        {
            get { return _contentPane; }
            set
            {
                _contentPane = value;
                if (value != null)
                {
                    AddChild(value);
                }
            }
        }

        public bool isShowing
        {
            get { return parent != null; }
        }

        public void Show()
        {
            GRoot.inst.ShowWindow(this);
        }

        public void Hide()
        {
            if (isShowing)
            {
                GRoot.inst.HideWindow(this);
            }
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnHide()
        {
        }

        internal void Added()
        {
            if (!_inited)
            {
                _inited = true;
                OnInit();
            }
            OnShown();
        }

        internal void Removed()
        {
            OnHide();
        }

        public override void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            Hide();
            base.Dispose();
        }
    }

    /// <summary>The UI root: shows and hides windows; its size is the screen over the content scale.</summary>
    public class GRoot : GComponent
    {
        private static GRoot _inst;

        public static float contentScaleFactor = 1f;

        public float soundVolume = 1f;

        public static GRoot inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new GRoot();
                    _inst.name = "GRoot";
                }
                return _inst;
            }
        }

        public float width
        {
            get { return Screen.width / contentScaleFactor; }
        }

        public float height
        {
            get { return Screen.height / contentScaleFactor; }
        }

        /// <summary>Sets the scale so the design height fits the screen (the one match mode).</summary>
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            contentScaleFactor = (float)Screen.height / designResolutionY;
        }

        /// <summary>Puts the window on top of the root; a window not yet shown runs its show steps.</summary>
        public void ShowWindow(Window win)
        {
            bool wasShowing = win.parent == this;
            AddChild(win);
            if (!wasShowing)
            {
                win.Added();
            }
        }

        public void HideWindow(Window win)
        {
            if (win.parent == this)
            {
                RemoveChild(win);
                win.Removed();
            }
        }
    }
}
