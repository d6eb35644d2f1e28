/*
 * Switches between named UI screens kept under an object called "UI". `Start` sorts every
 * RectTransform whose parent is a known container into four groups: main screens, popups, overlays
 * and 3D elements. It then shows the default screen. `ChangeScreen` shows exactly one main screen,
 * hides all popups and records the previous screen name. Popups, overlays and 3D elements are
 * toggled one by one by name. `levelHierarchy` acts as a depth stack for back navigation.
 */
using System;

using System.Collections.Generic;
using System.Linq;



using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UserInterface : MonoBehaviour
{
    /*
     This class manage the UI at the controle of the applciation, from which "screen" from displaying UI elements
         */
    public static UserInterface instance;

    /// <summary>
    /// Updated only when `ChangeScreen` finds a matching main screen, so going back twice toggles
    /// between the last two screens.
    /// </summary>
    public static string activeUI, previousUI;

    public static string uiAfterLoad;

    GameObject ui;

    public string defaultMainScreen;

    /// <summary>
    /// Rebuilt in `Start`, so anything assigned in the Inspector is discarded.
    /// </summary>
    public List<RectTransform> uiMain, uiPopup, uiOverlay, ui3D;

    /// <summary>
    /// The index of an entry is its depth level, with the root at index 0.
    /// </summary>
    public List<string> levelHierarchy;


    // Start is called before the first frame update
    // order of variables initialisation
    void Start()
    {
        instance = this;
        // The scene must contain an active object named "UI"; `GameObject.Find` does not return
        // inactive objects.
        ui = GameObject.Find("UI");

        uiMain = new List<RectTransform>();
        uiPopup = new List<RectTransform>();
        uiOverlay = new List<RectTransform>();
        ui3D = new List<RectTransform>();

        // `true` includes inactive children, so hidden screens are collected as well.
        RectTransform[] allRects = ui.transform.GetComponentsInChildren<RectTransform>(true);

        for (int i = 0; i < allRects.Length; i++)
        {
     
            // Only direct children of a container are collected, since deeper elements have other
            // parent names; "UImain" must match exactly, while the other containers match by
            // prefix, e.g. "UIpopupSettings".
            if (allRects[i].parent.name == "UImain")
            {
                uiMain.Add(allRects[i]);
            }
            else if (allRects[i].parent.name.StartsWith("UIpopup"))
            {
                uiPopup.Add(allRects[i]);
            }
            else if (allRects[i].parent.name.StartsWith("UIoverlay"))
            {
                uiOverlay.Add(allRects[i]);
            }
            else if (allRects[i].parent.name.StartsWith("UI3D"))
            {
                ui3D.Add(allRects[i]);
            }
        }

        // Runs after the lists are filled, because `ChangeScreen` searches them.
        ResetGUI();
    }

    /// <summary>
    /// Searches main screens, then popups, then overlays, returning the first match; 3D elements
    /// are not searched, and null means no match.
    /// </summary>
    public RectTransform GetGuiScreenByName(string pGuiName)
    {
        for (int i = 0; i < uiMain.Count; i++)
        {
            if (uiMain[i].name == pGuiName)
            {
                return uiMain[i];
            }
        }
        for (int i = 0; i < uiPopup.Count; i++)
        {
            if (uiPopup[i].name == pGuiName)
            {
                return uiPopup[i];
            }
        }
        for (int i = 0; i < uiOverlay.Count; i++)
        {
            if (uiOverlay[i].name == pGuiName)
            {
                return uiOverlay[i];
            }
        }

        return null;
    }

    private void ResetGUI()
    {
        ChangeScreen(defaultMainScreen);
    }

    public void ClearGuiScreen()
    {
        for (int i = 0; i < uiMain.Count; i++)
        {
            uiMain[i].gameObject.SetActive(false);
        }
    }

    public void ChangeScreen(string newScreenName)
    {
        for (int i = 0; i < uiMain.Count; i++)
        {
            // Shows only the matching screen; a name that matches none hides every main screen and
            // leaves `activeUI` unchanged.
            uiMain[i].gameObject.SetActive(uiMain[i].name == newScreenName);
        }
        // Every popup is closed on a screen change, while overlays and 3D elements keep their
        // state.
        for (int i = 0; i < uiPopup.Count; i++)
        {
            uiPopup[i].gameObject.SetActive(false);
        }

        for(int i = 0; i < uiMain.Count; i++)
        {
            if (uiMain[i].name == newScreenName)
            {
                Debug.Log("UI - " + newScreenName);
                uiMain[i].gameObject.SetActive(true);

                // For screen A then B, this leaves `previousUI` as A and `activeUI` as B.
                previousUI = activeUI;
                activeUI = newScreenName;
            }
        }
        
    }

    /// <summary>
    /// Before any second screen change, `previousUI` is null, no screen matches, and all main
    /// screens are hidden.
    /// </summary>
    public void GoToPreviousScreen()
    {

        ChangeScreen(previousUI);
    }


    //This 3 methode are used together in order to create UI depth and hierarchy element/levels

    public void RegisterHierarchy(int level, string id)
    {
        // Trims the stack to `level` entries, then appends: for ["Home","Settings","Audio"],
        // `RegisterHierarchy(1,"Profile")` gives ["Home","Profile"]. A level above the count just
        // appends, so the id can land at a lower index than `level`.
        if (level < levelHierarchy.Count)
        {
            while (level < levelHierarchy.Count)
            {
                levelHierarchy.RemoveAt(levelHierarchy.Count - 1);
            }
        }

        if (level >= levelHierarchy.Count)
        {
            levelHierarchy.Add(id);
        }
    }


    public void BackOneLevel()
    {
        // Shows the entry below the top without removing the top; the stack only shrinks on the
        // next `RegisterHierarchy`.
        if(levelHierarchy.Count > 1)
            ChangeScreen(levelHierarchy[levelHierarchy.Count - 2]);
    }

    public void ShowPopup(string pGuiName)
    {
        // Other open popups are left as they are, so several can be visible at once.
        for (int i = 0; i < uiPopup.Count; i++)
        {
            if (uiPopup[i].name == pGuiName)
            {
                Debug.Log("activating " + pGuiName);

                uiPopup[i].gameObject.SetActive(true);
            }
        }
    }

    public void HidePopup(string pGuiName)
    {
        for (int i = 0; i < uiPopup.Count; i++)
        {
            if (uiPopup[i].name == pGuiName)
            {
                Debug.Log("deactivating " + pGuiName);
                uiPopup[i].gameObject.SetActive(false);
            }
        }
    }

    public void EnableOverlay(string pGuiName)
    {
        for (int i = 0; i < uiOverlay.Count; i++)
        {
            if (uiOverlay[i].name == pGuiName)
            {
                Debug.Log("activating " + pGuiName);
                uiOverlay[i].gameObject.SetActive(true);
            }
        }
    }

    public void DisableOverlay(string pGuiName)
    {
        for (int i = 0; i < uiOverlay.Count; i++)
        {
            if (uiOverlay[i].name == pGuiName)
            {
                Debug.Log("deactivating " + pGuiName);

                uiOverlay[i].gameObject.SetActive(false);
            }
        }
    }

    public void Enable3D(string p3dUIName)
    {
        for (int i = 0; i < ui3D.Count; i++)
        {
            if (ui3D[i].name == p3dUIName)
            {
                Debug.Log("activating " + p3dUIName);

                ui3D[i].gameObject.SetActive(true);
            }
        }
    }

    public void Disable3D(string p3dUIName)
    {
        for (int i = 0; i < ui3D.Count; i++)
        {
            if (ui3D[i].name == p3dUIName)
            {
                Debug.Log("deactivating " + p3dUIName);

                ui3D[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetAfterLoadUI(string pNextUI)
    {
        uiAfterLoad = pNextUI;
    }

    public void LoadEnvironment(string pScene)
    {
        // The target scene is stored before the loading screen appears, so that screen can read
        // it.
        LoadingManager.sceneToLoad = pScene;
        ChangeScreen("LoadingScreen");        
    }

    public void ResetEnvironment()
    {
        // Loads by name in the default single mode, which replaces the current scene.
        SceneManager.LoadScene("EmptyScene");
    }
}
