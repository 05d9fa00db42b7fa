// Stand-in for Unity's engine: the host side (the Unity player's part) that runs frames, scenes and input.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Drives the stand-in engine; used by the example and the tests, never by the game.</summary>
    public static partial class EngineHost
    {
        /// <summary>Unscaled seconds per frame (Time.deltaTime is this times Time.timeScale).</summary>
        public static float FixedStep { get; } = 1f / 30f;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        public static int ScreenWidth
        {
            set { Screen.Width = value; }
        }

        public static int ScreenHeight
        {
            set { Screen.Height = value; }
        }

        /// <summary>What Application.internetReachability answers.</summary>
        public static NetworkReachability InternetReachability
        {
            set { Application.Reachability = value; }
        }

        /// <summary>
        /// Destroys every object (kept ones and prefabs too), resets time, input, screen,
        /// reachability, the active scene, QuitRequested and PlayerPrefs.
        /// Registered scene builders stay.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Screen.Width = 1080;
            Screen.Height = 1920;
            Application.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            QuitRequested = false;
        }

        /// <summary>
        /// One frame: time advances; Start (pending), FixedUpdate, Update, InvokeRepeating timers,
        /// coroutines, LateUpdate, WaitForEndOfFrame coroutines, due Destroys, then a scene load
        /// asked for during the frame. Objects are processed in creation order.
        /// </summary>
        public static void RunFrame()
        {
            Engine.RunFrame(FixedStep);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                RunFrame();
            }
        }

        /// <summary>Runs as many frames as make s seconds at FixedStep (unscaled).</summary>
        public static void RunSeconds(float s)
        {
            RunFrames((int)Math.Ceiling(s / FixedStep - 1e-4));
        }

        /// <summary>The builder SceneManager.LoadScene(name) runs to make the scene.</summary>
        public static void RegisterScene(string name, Action build)
        {
            Engine.Builders[name] = build;
        }

        /// <summary>
        /// A prefab asset: never active in a scene (no messages, not found by Find), kept across
        /// scene loads. Parent children to it before adding their components.
        /// </summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go._isAsset = true;
            return go;
        }

        /// <summary>The live root objects of the scene (kept ones included, prefabs not), in creation order.</summary>
        public static List<GameObject> Roots()
        {
            return Engine.Objects.FindAll(go => go._transform._parent is null && !go._isAsset);
        }

        public static void SetMousePosition(Vector3 p)
        {
            Input.mousePosition = p;
        }

        /// <summary>Presses or releases a mouse button; GetMouseButtonDown/Up hold in the next frame only.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            Input.SetMouseButton(button, down);
        }

        /// <summary>Presses or releases a key; GetKeyDown holds in the next frame only.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }

        /// <summary>Sends OnApplicationPause(paused) to every awake script on an active object.</summary>
        public static void ApplicationPause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Sets a field (private ones and those of base classes included), as a scene file would.</summary>
        public static void SetField(object target, string fieldName, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(fieldName, Engine.AllInstance);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException("No field '" + fieldName + "' on " + target.GetType().FullName);
        }

        /// <summary>
        /// A trigger contact: OnTriggerEnter2D(other's Collider2D) on self's scripts. Nothing happens
        /// when either object is inactive or other has no enabled Collider2D.
        /// </summary>
        public static void Contact(GameObject self, GameObject other)
        {
            if (self == null || other == null || !self.activeInHierarchy || !other.activeInHierarchy)
            {
                return;
            }
            Collider2D collider = other.GetComponent<Collider2D>();
            if (collider == null || !collider.enabled)
            {
                return;
            }
            foreach (Component c in self._components.ToArray())
            {
                if (c is MonoBehaviour && c._awoken && !c._destroyed)
                {
                    Engine.Send(c, "OnTriggerEnter2D", collider);
                }
            }
        }
    }
}
