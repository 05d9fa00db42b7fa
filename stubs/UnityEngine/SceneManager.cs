// Stand-in for Unity's engine: UnityEngine.SceneManagement (scenes are builders the host registers).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string _name;

        public string name => _name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { _name = Engine.ActiveScene };
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, makes sceneName active and runs its
        /// builder (EngineHost.RegisterScene; none: an empty scene). From a script it happens at the
        /// end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }
    }
}
