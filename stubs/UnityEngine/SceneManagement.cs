// Stand-in for the Unity engine's scene manager. There are no scene files: loading a scene makes it the
// active one and destroys the old scene's root objects but those kept by DontDestroyOnLoad.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "Main" };

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in Host.Objects.OfType<GameObject>().Where(g => g.transform.parent == null && !g.keptOnLoad).ToArray())
                Object.Destroy(root);
            active = new Scene { name = sceneName };
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
    }
}
