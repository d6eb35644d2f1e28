/*
 * Covers the screen-side components: the dimensions proxy, PhotoDisplay, saving the active photo,
 * the UserInterface screen groups and level hierarchy, the loading tutorial, scene switching and
 * opening a link. BuildUI makes a fresh hierarchy of four named groups with a LoadingManager on
 * the loading screen, and Display builds one photo frame. Both run a frame so the components start
 * before the test drives them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : SceneTest
{
    /// <summary>
    /// Two distinct 1 by 1 sprites, so Assert.Same can tell which tutorial the loading screen
    /// shows.
    /// </summary>
    readonly Sprite ar = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
    readonly Sprite cb = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);

    [Fact]
    public void DimensionsProxySendsActiveSimulationsDimensions()
    {
        var manager = Make<ProjectManager>();
        Host.Frame();
        manager.CreateNewProject("p");
        manager.SetActiveSimulation("exterior");
        manager.SetDimensions(new Vector3Int(1200, 1500, 90));
        var screen = new GameObject("Dimensions");
        // The screen starts inactive so the proxy sends on enable only after the listeners are
        // attached.
        screen.SetActive(false);
        var proxy = screen.AddComponent<PMDimensionsProxy>();
        var got = new List<string>();
        proxy.onDimX.AddListener(got.Add);
        proxy.onDimY.AddListener(got.Add);
        proxy.onDimZ.AddListener(got.Add);
        screen.SetActive(true);
        // X, Y and Z arrive as strings in that order.
        Assert.Equal(new[] { "1200", "1500", "90" }, got);

        got.Clear();
        // The interior simulation has no dimensions set here, and the proxy sends nothing for it.
        manager.SetActiveSimulation("interior");
        screen.SetActive(false);
        screen.SetActive(true);
        Assert.Empty(got);
    }

    PhotoDisplay Display(string id, bool locked, out Image image, out Button button)
    {
        var go = new GameObject("Photo", typeof(RectTransform));
        // Built inactive so id and frameSizeLocked are set before the display first runs.
        go.SetActive(false);
        image = go.AddComponent<Image>();
        button = go.AddComponent<Button>();
        go.AddComponent<PhotoDisplayHandler>();
        var display = go.AddComponent<PhotoDisplay>();
        display.id = id;
        display.frameSizeLocked = locked;
        ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
        go.SetActive(true);
        Host.Frame();
        return display;
    }

    [Fact]
    public void PhotoDisplayShowsThePictureAtItsAspect()
    {
        PictureManager.SetNextPictureID("int");
        PictureManager.Register(new Texture2D(300, 200));
        PhotoDisplay display = Display("int", false, out Image image, out Button button);
        int clicks = 0;
        display.onClick.AddListener(() => clicks++);
        button.onClick.Invoke();

        Assert.Same(PictureManager.GetPicture("int"), image.sprite);
        // The unlocked frame turns the 300 by 200 picture into 2880 by 1920, keeping the 3:2
        // aspect.
        Assert.Equal(new Vector2(2880, 1920), ((RectTransform)display.transform).sizeDelta);
        Assert.True(image.preserveAspect);
        Assert.Equal(1, clicks);
        string reported = null;
        var proxy = Make<PictureManagerProxy>();
        proxy.onGetID.AddListener(id => reported = id);
        // The proxy reports "int", the ID set before the picture was registered.
        proxy.CurrentIDEvent();
        Assert.Equal("int", reported);
    }

    [Fact]
    public void PhotoDisplayKeepsLockedFrameAndIgnoresClicksWhenEmpty()
    {
        PictureManager.SetNextPictureID("ext");
        PictureManager.Register(new Texture2D(300, 200));
        PhotoDisplay locked = Display("ext", true, out Image image, out _);
        Assert.Same(PictureManager.GetPicture("ext"), image.sprite);
        // A locked frame keeps its 100 by 100 size while still showing the picture.
        Assert.Equal(new Vector2(100, 100), ((RectTransform)locked.transform).sizeDelta);

        PhotoDisplay empty = Display("int", false, out image, out Button button);
        int clicks = 0;
        empty.onClick.AddListener(() => clicks++);
        button.onClick.Invoke();
        Assert.Null(image.sprite);
        // With no "int" picture the image stays empty and the click reaches no listener.
        Assert.Equal(0, clicks);
    }

    [Fact]
    public void SaveActivePhotoWritesIntoNewProjectFolder()
    {
        var manager = Make<ProjectManager>();
        Host.Frame();
        manager.CreateNewProject("p");
        PictureManager.SetNextPictureID("int");
        PictureManager.Register(new Texture2D(4, 2));
        var pictures = Make<PictureManager>();
        // The first save writes int.jpg into the new project's folder; after switching to "ext",
        // which has no picture, no file is written.
        pictures.SaveActivePhoto();
        pictures.SetSimulationPictureID("ext");
        pictures.SaveActivePhoto();

        var saved = new Texture2D(1, 1);
        Assert.True(saved.LoadImage(File.ReadAllBytes(ProjectManager.projectsPath + "p/int.jpg")));
        Assert.Equal(4, saved.width);
        Assert.False(File.Exists(ProjectManager.projectsPath + "p/ext.jpg"));

        // A file where the project's folder should be: the failure is reported.
        var errors = new List<string>();
        Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
        Application.logMessageReceived += onLog;
        manager.CreateNewProject("blocked");
        // A file named like the project folder blocks the save, which the test expects to log one
        // error starting with the photo ID.
        File.WriteAllText(ProjectManager.projectsPath + "blocked", "");
        pictures.SetSimulationPictureID("int");
        pictures.SaveActivePhoto();
        // The log handler is removed before asserting, so later logging does not reach errors.
        Application.logMessageReceived -= onLog;
        Assert.Single(errors, e => e.StartsWith("Unable to save photo int"));
        // ClearLoadedPictures empties the static picture dictionary.
        Make<PictureManagerProxy>().ClearLoadedPictures();
        Assert.Empty(PictureManager.loadedPictures);
    }

    UserInterface BuildUI()
    {
        var root = new GameObject("UI");
        // The first name in each row is a group under the UI root, and the rest are its inactive
        // screens.
        string[][] layout = { new[] { "UImain", "Home", "Projects", "Project", "LoadingScreen" },
            new[] { "UIpopup", "Confirm" }, new[] { "UIoverlay", "Help" }, new[] { "UI3D", "Gizmo" } };
        foreach (string[] names in layout)
        {
            var group = new GameObject(names[0]);
            group.transform.SetParent(root.transform, false);
            foreach (string name in names.Skip(1))
            {
                var screen = new GameObject(name, typeof(RectTransform));
                screen.SetActive(false);
                screen.transform.SetParent(group.transform, false);
            }
        }
        GameObject loading = root.transform.Find("UImain").Find("LoadingScreen").gameObject;
        var manager = loading.AddComponent<LoadingManager>();
        manager.loadImageComponent = loading.AddComponent<Image>();
        manager.arTutorial = ar;
        manager.cbTutorial = cb;
        var ui = new GameObject("UserInterface").AddComponent<UserInterface>();
        ui.defaultMainScreen = "Home";
        // After this frame the default main screen, Home, is shown.
        Host.Frame();
        return ui;
    }

    static bool Shown(UserInterface ui, string name)
    {
        // Searches every group's screens by name; First throws if none matches.
        return ui.uiMain.Concat(ui.uiPopup).Concat(ui.uiOverlay).Concat(ui.ui3D).First(s => s.name == name).gameObject.activeSelf;
    }

    [Fact]
    public void ChangeScreenShowsOneMainAndGoesBack()
    {
        UserInterface ui = BuildUI();
        Assert.True(Shown(ui, "Home"));
        ui.ShowPopup("Confirm");
        // Changing screen hides the open popup and every other main screen, and going back returns
        // to Home.
        ui.ChangeScreen("Projects");
        Assert.Equal(new[] { "Projects" }, ui.uiMain.Where(s => s.gameObject.activeSelf).Select(s => s.name));
        Assert.False(Shown(ui, "Confirm"));
        ui.GoToPreviousScreen();
        Assert.True(Shown(ui, "Home"));
        Assert.False(Shown(ui, "Projects"));

        ui.RegisterHierarchy(0, "Home");
        ui.RegisterHierarchy(1, "Projects");
        ui.RegisterHierarchy(2, "Project");
        ui.ChangeScreen("Project");
        // BackOneLevel shows the screen registered one level above the current one.
        ui.BackOneLevel();
        Assert.True(Shown(ui, "Projects"));
        Assert.False(Shown(ui, "Project"));
        // Registering level 1 again drops the deeper levels, leaving Home and Projects.
        ui.RegisterHierarchy(1, "Projects");
        Assert.Equal(new[] { "Home", "Projects" }, ui.levelHierarchy);
        ui.BackOneLevel();
        Assert.True(Shown(ui, "Home"));
        Assert.False(Shown(ui, "Projects"));

        Assert.Same(ui.uiOverlay[0], ui.GetGuiScreenByName("Help"));
        ui.ClearGuiScreen();
        // ClearGuiScreen hides every main screen.
        Assert.DoesNotContain(ui.uiMain, s => s.gameObject.activeSelf);
    }

    [Fact]
    public void PopupsOverlaysAnd3DShowAndHide()
    {
        UserInterface ui = BuildUI();
        ui.ShowPopup("Confirm");
        ui.EnableOverlay("Help");
        ui.Enable3D("Gizmo");
        Assert.True(Shown(ui, "Confirm") && Shown(ui, "Help") && Shown(ui, "Gizmo") && Shown(ui, "Home"));
        ui.HidePopup("Confirm");
        ui.DisableOverlay("Help");
        ui.Disable3D("Gizmo");
        Assert.False(Shown(ui, "Confirm") || Shown(ui, "Help") || Shown(ui, "Gizmo"));
        Assert.True(Shown(ui, "Home"));
    }

    [Fact]
    public void LoadEnvironmentShowsTutorialThenLoadsScene()
    {
        var manager = Make<ProjectManager>();
        UserInterface ui = BuildUI();
        Image image = ui.GetGuiScreenByName("LoadingScreen").GetComponent<Image>();
        // Catalog gets the cb tutorial, and Room_AR below gets the ar one.
        ui.LoadEnvironment("Catalog");
        Assert.Same(cb, image.sprite);
        Host.Frame();
        Assert.Equal("Catalog", SceneManager.GetActiveScene().name);
        // The scene loads on the next frame, and the UserInterface is destroyed with it while the
        // ProjectManager survives, as Unity's null check shows.
        Assert.True(ui == null && manager != null);

        // The old UserInterface is gone, so a new one is built for the second load.
        ui = BuildUI();
        image = ui.GetGuiScreenByName("LoadingScreen").GetComponent<Image>();
        ui.LoadEnvironment("Room_AR");
        Assert.Same(ar, image.sprite);
        Host.Frame();
        Assert.Equal("Room_AR", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SceneHandlerAndResetLoadScenes()
    {
        var handler = Make<SceneHandler>();
        handler.GoToScene("Gallery");
        // GoToScene changes the active scene without waiting for a frame.
        Assert.Equal("Gallery", SceneManager.GetActiveScene().name);
        handler = Make<SceneHandler>();
        handler.SetNextScene("Room");
        handler.LoadNextScene();
        Assert.Equal("Room", SceneManager.GetActiveScene().name);
        // ResetEnvironment loads EmptyScene.
        Make<UserInterface>().ResetEnvironment();
        Assert.Equal("EmptyScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OpenURLOpensTheAddress()
    {
        var link = Make<OpenURL>();
        link.url = "https://example.com/a";
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // Console output is captured and restored in finally, as Printed does in the plugin tests,
        // so the opened address can be checked.
        try
        {
            link.UnityOpenURL();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("https://example.com/a", output.ToString());
    }
}
