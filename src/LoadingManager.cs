/*
 * Whenever the object is enabled, shows a tutorial sprite chosen by the scene name and starts
 * loading that scene asynchronously; the name comes from the static sceneToLoad, which must be set
 * before enabling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    public static LoadingManager instance;
    public static string loadImageName;

    public static string sceneToLoad;

    public Image loadImageComponent;
    public Sprite arTutorial, cbTutorial;

    public void OnEnable()
    {
        // Names containing _AR get the AR tutorial, and every other name gets the other one.
        if (sceneToLoad.Contains("_AR"))
        {
            loadImageComponent.sprite = arTutorial;
        }
        else
        {
            loadImageComponent.sprite = cbTutorial;
        }

        StartCoroutine(LoadLevelAsync(sceneToLoad));
    }

    public IEnumerator LoadLevelAsync(string pSceneToLoad)
    {
        // Defers the start of the load to the next frame.
        yield return null;
        SceneManager.LoadSceneAsync(pSceneToLoad);
    }

    public void OnDisable()
    {
        loadImageComponent.sprite = null;
    }
}
