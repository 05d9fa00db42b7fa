// Stand-in for FairyGUI's Controller (page switch) and Transition (timed animation).
using DG.Tweening;
using DG.Tweening.Core;

namespace FairyGUI
{
    public delegate void PlayCompleteCallback();

    /// <summary>Page switch: the page last selected.</summary>
    public class Controller
    {
        public string selectedPage { get; private set; }

        public void SetSelectedPage(string pageName)
        {
            selectedPage = pageName;
        }
    }

    /// <summary>
    /// Designer animation: plays for Duration seconds of unscaled game time, then calls back.
    /// Stop ends it without the callback (as its component's Dispose does).
    /// </summary>
    public class Transition
    {
        /// <summary>Length of every stand-in transition, in seconds.</summary>
        private const float Duration = 0.5f;

        private Tweener _timer;

        public bool playing
        {
            get { return _timer != null && _timer.active; }
        }

        public void Play(PlayCompleteCallback onComplete)
        {
            Stop();
            _timer = new Tweener(Duration, () => true, null);
            _timer.unscaledTime = true;
            _timer.onComplete = () => onComplete?.Invoke();
            TweenManager.Add(_timer);
        }

        public void Stop()
        {
            if (_timer != null)
            {
                _timer.Kill();
            }
        }
    }
}
