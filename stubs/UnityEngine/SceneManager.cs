/*
 * Stand-in for the Unity engine: UnityEngine.SceneManagement. No scene files exist: loading a scene
 * destroys every root not kept by DontDestroyOnLoad and runs the builder the host registered for
 * that name (EngineHost.RegisterScene), at the end of the frame that asked for it.
 */
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
