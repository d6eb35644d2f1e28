/*
 * Wraps `SceneManager.LoadScene` for editor-bound events. It loads a named scene at once, or
 * stores a name in the static `nextSceneName` so `LoadNextScene` can load it later, even from
 * another scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneHandler : MonoBehaviour
{
    public static string nextSceneName;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void GoToScene(string sceneName)
    {
        LoadScene(sceneName);
    }

    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void SetNextScene(string sceneName)
    {
        Debug.Log("Next Scene is " + sceneName);
        nextSceneName = sceneName;
    }

    public void LoadNextScene()
    {
        Debug.Log("LoadNextScene");
        SceneManager.LoadScene(nextSceneName);
    }
}
