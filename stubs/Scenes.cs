// Stand-in for the Unity engine's scene loading, which cannot be had here. Scenes are numbers; the host fills
// each one on sceneLoaded. A switch, at the end of the frame, destroys every object that DontDestroyOnLoad
// does not keep.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// progress stays at 0.9 while allowSceneActivation is false.
    /// </summary>
    public class AsyncOperation
    {
        internal int scene;

        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0.9f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        static int active;
        static AsyncOperation pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadSceneAsync(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return pending = new AsyncOperation { scene = sceneBuildIndex };
        }

        internal static void Switch()
        {
            if (pending == null || !pending.allowSceneActivation)
            {
                return;
            }
            AsyncOperation loading = pending;
            pending = null;
            Engine.objects.Where(o => !o.transform.root.gameObject.kept).ToList().ForEach(Engine.Kill);
            active = loading.scene;
            loading.isDone = true;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = 0;
            pending = null;
            sceneLoaded = null;
        }
    }
}
