// Stand-in for Unity's scene management (UnityEngine.SceneManagement): scenes are built by the
// host's registered builders (Engine.AddScene) when they load; loads and unloads complete at the
// start of the next frame.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Maps Unity's scene calls onto Engine's scene list; a Scene holds just a handle and looks its
    /// name and loaded state up there on every read.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal Scene(int handle) { this.handle = handle; }
        Engine.SceneInfo Info { get { var h = handle; return Engine.scenes.FirstOrDefault(s => s.handle == h); } }
        public string name { get { return handle == Engine.DontDestroyHandle ? "DontDestroyOnLoad" : Info?.name; } }
        public bool isLoaded { get { return Info?.loaded == true; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.LoadScene(sceneName, mode == LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Engine.LoadScene(sceneName, mode == LoadSceneMode.Single);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Engine.UnloadScene(sceneName); }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(Engine.scenes.LastOrDefault(s => s.name == name)?.handle ?? 0);
        }

        public static int sceneCount { get { return Engine.scenes.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene(Engine.scenes[index].handle); }

        public static Scene GetActiveScene() { return new Scene(Engine.activeHandle); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.activeHandle = scene.handle;
            return true;
        }
    }
}
