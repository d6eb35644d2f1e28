// The start: plays the engine's part for the app's main flow. It builds in code what the app's scene holds,
// wires the events as the scene does, and runs the frames.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // The data folder is the first command-line argument when one is given, else a
        // "window-simulator" folder under the system temp path.
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "window-simulator");
        Application.logToConsole = false;
        Console.WriteLine("Data folder: " + Application.persistentDataPath);

        // The scene: the project manager, the UI with its screens, the project list.
        ProjectManager manager = new GameObject("ProjectManager").AddComponent<ProjectManager>();
        var ui = new GameObject("UI");
        Transform main = Child("UImain", ui.transform), popup = Child("UIpopup", ui.transform);
        // Each screen and the popup get a RectTransform (rect is true); the UImain and UIpopup
        // containers are plain transforms.
        foreach (string screen in new[] { "Home", "Projects", "Dimensions", "LoadingScreen" }) Child(screen, main, true);
        Child("DeleteConfirmation", popup, true);
        var userInterface = new GameObject("UserInterface").AddComponent<UserInterface>();
        // "Home" must match one of the screen names created above; the screen actually shown is
        // printed after the first frame.
        userInterface.defaultMainScreen = "Home";

        var listItem = new GameObject("ProjectButton");
        listItem.AddComponent<StringMemory>().onPush.AddListener(n => Console.WriteLine("  listed project: " + n));
        // The list item stays inactive: it is only the template handed to the lister as
        // listElementPrefab.
        listItem.SetActive(false);
        // main.Find("Projects") relies on the Projects screen created above; without it Find
        // returns null and Child fails.
        var lister = Child("ProjectList", main.Find("Projects")).gameObject.AddComponent<ProjectLister>();
        lister.listParent = lister.transform;
        lister.listElementPrefab = listItem;
        lister.emptyFeedback = Child("NoProject", lister.transform).gameObject;

        manager.onNew.AddListener(() => Console.WriteLine("New project: " + ProjectManager.activeProject.projectID));
        manager.onSaved.AddListener(() => Console.WriteLine("Saved to " + ProjectManager.projectsPath + ProjectManager.activeProject.projectID + "/projectData.prj"));
        manager.onLoaded.AddListener(() => Console.WriteLine("Loaded " + ProjectManager.activeProject.projectID + ", interior dimensions " + ProjectManager.activeProject.internalSimulation.dimensions));
        manager.onError.AddListener(Console.WriteLine);
        // The first frame runs only after every listener is wired, so events raised from here on
        // are printed.
        Host.Frame();
        Console.WriteLine("Screen shown: " + UserInterface.activeUI);

        // The user's steps, a frame each.
        manager.CreateNewProject("Project " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss"));
        Host.Frame();
        manager.SetActiveSimulation("interior");
        userInterface.ChangeScreen("Dimensions");
        manager.SetDimensions(new Vector3Int(1400, 2000, 100));
        Host.Frame();
        manager.Save();
        Host.Frame();
        userInterface.ChangeScreen("Projects");
        Console.WriteLine("Saved projects:");
        lister.ListProjects();
        Host.Frame();
        // Reloads the project just saved, by its own ID, so onLoaded prints what was written.
        manager.Load(ProjectManager.activeProject.projectID);
        Host.Frame();
        // Runs last: it saves corners into ProjectManager.activeProject, which is the project
        // loaded here.
        CornersStep.Run();
    }

    static Transform Child(string name, Transform parent, bool rect = false)
    {
        // SetParent with false keeps the new object's local position, rotation and scale rather
        // than its world ones.
        var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.transform;
    }
}
