// Stand-in for Unity's scene manager (not rebuilt): scenes are builders that player/ registers.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName, false); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName, mode == LoadSceneMode.Additive); }
        public static bool UnloadScene(string sceneName) { Engine.UnloadScene(sceneName); return true; }
    }
}
