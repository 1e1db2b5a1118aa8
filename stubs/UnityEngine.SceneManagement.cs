// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders the host registers;
// LoadSceneAsync reports progress over a few frames, then replaces the scene's objects.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; private set; }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        internal static Scene activeScene;
        public static Scene GetActiveScene() { return activeScene; }
        public static Scene GetSceneByName(string name) { return name == activeScene.name ? activeScene : default(Scene); }
        /// <summary>
        /// The active scene stays as it is; Unity's SetActiveScene switches to the given loaded
        /// scene.
        /// </summary>
        public static bool SetActiveScene(Scene scene) { return scene.IsValid(); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            var host = new GameObject("SceneLoader");
            GameObject.DontDestroyOnLoad(host);
            host.AddComponent<SceneLoader>().StartCoroutine(Load(op, sceneName, host));
            return op;
        }

        static IEnumerator<object> Load(AsyncOperation op, string sceneName, GameObject host)
        {
            // Progress rises by fixed tenths per frame, where Unity reports the real load
            // progress.
            for (int i = 1; i <= 9; i++)
            {
                yield return null;
                op.progressValue = i / 10f;
            }
            yield return null;
            Object.DestroyImmediate(host);
            Engine.LoadScene(sceneName);
            op.progressValue = 1f;
            op.done = true;
        }

        class SceneLoader : MonoBehaviour { }
    }
}
