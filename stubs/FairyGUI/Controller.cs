// Stand-in for FairyGUI's Controller (page switch) and Transition (timed animation).
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;

namespace FairyGUI
{
    public delegate void PlayCompleteCallback();

    /// <summary>Page switch; pages are known by the names selected so far.</summary>
    public class Controller
    {
        private readonly List<string> _pages = new List<string>();
        private int _selectedIndex = -1;

        internal Controller(string controllerName)
        {
            name = controllerName;
        }

        public string name { get; private set; }

        public int selectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        public string selectedPage
        {
            get { return _selectedIndex >= 0 && _selectedIndex < _pages.Count ? _pages[_selectedIndex] : null; }
            set { SetSelectedPage(value); }
        }

        public void SetSelectedPage(string pageName)
        {
            int index = _pages.IndexOf(pageName);
            if (index < 0)
            {
                _pages.Add(pageName);
                index = _pages.Count - 1;
            }
            _selectedIndex = index;
        }
    }

    /// <summary>
    /// Designer animation: plays for totalDuration seconds of unscaled game time, then calls back.
    /// Stop ends it without the callback. Stops when its component is disposed.
    /// </summary>
    public class Transition
    {
        private readonly GComponent _owner;
        private Tween _timer;

        internal Transition(string transitionName, GComponent owner)
        {
            name = transitionName;
            _owner = owner;
        }

        public string name { get; private set; }

        public bool playing { get; private set; }

        /// <summary>Length of every stand-in transition, in seconds.</summary>
        public float totalDuration
        {
            get { return 0.5f; }
        }

        public void Play()
        {
            Play(null);
        }

        public void Play(PlayCompleteCallback onComplete)
        {
            Stop();
            playing = true;
            Tweener timer = new Tweener(totalDuration, () => !_owner.isDisposed, null);
            timer.unscaledTime = true;
            timer.onComplete = () =>
            {
                playing = false;
                _timer = null;
                if (onComplete != null)
                {
                    onComplete();
                }
            };
            _timer = timer;
            TweenManager.Add(timer);
        }

        public void Stop()
        {
            if (!playing)
            {
                return;
            }
            playing = false;
            if (_timer != null)
            {
                _timer.Kill();
                _timer = null;
            }
        }
    }
}
