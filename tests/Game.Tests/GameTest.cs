using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The code keeps static state (PlayerPrefs, ReliveData, instances, the event router): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Base of every test: a fresh engine, the Android SDK stand-in unpaid and empty, empty PlayerPrefs
    /// and event router, ReliveData at its defaults, and the test's Debug messages in <see cref="Logs"/>.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> Logs = new List<string>();

        protected GameTest()
        {
            EngineHost.Reset();
            AndroidSdk.ChannelActivity.Reset();
            EventDispatcher.Cleanup();
            ReliveData.reliveTime = 1;
            ReliveData.reliveCoin = 20;
            ReliveData.loadAdLimitTime = 10f;
            ReliveData.isRelive = false;
            Application.logMessageReceived += OnLog;
        }

        void OnLog(string message, string stackTrace, LogType type)
        {
            Logs.Add(type + ": " + message);
        }

        /// <summary> Runs frames until the condition holds, pacing them in real time for HTTP. </summary>
        protected static bool RunUntil(Func<bool> condition, float maxSeconds = 10f)
        {
            var end = DateTime.UtcNow.AddSeconds(maxSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    return false;
                }
                EngineHost.RunFrame();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        public virtual void Dispose()
        {
            Application.logMessageReceived -= OnLog;
        }
    }
}
