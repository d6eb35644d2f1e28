/*
 * Runs the ProjectManager through create, save, load and delete, and the ProjectLister over the
 * saved projects. The constructor gives each test a fresh manager whose events are appended to
 * events in firing order, so each test can assert the exact sequence.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProjectTests : SceneTest
{
    readonly ProjectManager manager;
    readonly List<string> events = new List<string>();

    /// <summary>
    /// xUnit builds a new instance per test, so events starts empty each time.
    /// </summary>
    public ProjectTests()
    {
        manager = Make<ProjectManager>();
        manager.onNew.AddListener(() => events.Add("new"));
        manager.onSaved.AddListener(() => events.Add("saved"));
        manager.onLoaded.AddListener(() => events.Add("loaded"));
        manager.onDeleteConfirmation.AddListener(() => events.Add("confirm"));
        manager.onDeleted.AddListener(() => events.Add("deleted"));
        manager.onError.AddListener(e => events.Add(e));
        Host.Frame();
    }

    [Fact]
    public void NewProjectIsSavedAndLoadedBackWithItsPictures()
    {
        // Each setter applies to the active simulation: interior fills internalSimulation,
        // exterior externalSimulation, and showroom showroomSimulation.
        manager.CreateNewProject("house");
        manager.SetActiveSimulation("interior");
        manager.SetDimensions(new Vector3Int(1400, 2000, 100));
        manager.SetCorners(new[] { new Vector3(0, 0, 2), Vector3.zero, new Vector3(1.4f, 0, 0), new Vector3(1.4f, 0, 2) });
        manager.SetActiveSimulation("exterior");
        manager.SetPosition(new Vector3(1, 2, 3));
        manager.SetRotation(Quaternion.Euler(0, 90, 0));
        manager.SetActiveSimulation("showroom");
        manager.SetDimensions(new Vector3Int(900, 1200, 0));
        manager.Save();
        string folder = Path.Combine(dataPath, "projects", "house");
        Assert.True(File.Exists(Path.Combine(folder, "projectData.prj")));
        // A picture written into the saved folder after Save is picked up by Load as "int"; no
        // ext.jpg exists, so "ext" stays null.
        File.WriteAllBytes(Path.Combine(folder, "int.jpg"), new Texture2D(8, 4).EncodeToJPG());

        // Clearing the active project makes the asserts read what Load rebuilt from disk.
        ProjectManager.activeProject = null;
        manager.Load("house");

        ProjectData loaded = ProjectManager.activeProject;
        Assert.Equal(new[] { "new", "saved", "loaded" }, events);
        Assert.Equal(new Vector3Int(1400, 2000, 100), loaded.internalSimulation.dimensions);
        Assert.Equal(new Vector3(1.4f, 0, 2), loaded.internalSimulation.corners[3]);
        Assert.Equal(new Vector3(1, 2, 3), loaded.externalSimulation.finalPosition);
        // Rotation is compared by its y angle to 3 places, since the round trip need not reproduce
        // the quaternion exactly.
        Assert.Equal(90, loaded.externalSimulation.finalRotation.eulerAngles.y, 3);
        Assert.Equal(new Vector3Int(900, 1200, 0), loaded.showroomSimulation.dimensions);
        Assert.Equal(8, PictureManager.GetPicture("int").rect.width);
        Assert.Null(PictureManager.GetPicture("ext"));
    }

    [Fact]
    public void UnknownProjectReportsAnErrorAndCornersNeedAProject()
    {
        // Without an active project SetCorners fires no event, and the failed load leaves the
        // active project null.
        manager.SetCorners(new Vector3[4]);
        manager.Load("nowhere");
        Assert.Equal(new[] { "Unable to load project: nowhere" }, events);
        Assert.Null(ProjectManager.activeProject);
    }

    [Fact]
    public void DeleteWaitsForConfirmation()
    {
        manager.CreateNewProject("old");
        manager.Save();
        // Delete only asks for confirmation, and the folder survives until ConfirmDelete.
        manager.Delete("old");
        Assert.True(Directory.Exists(ProjectManager.projectsPath + "old"));
        manager.ConfirmDelete();
        Assert.False(Directory.Exists(ProjectManager.projectsPath + "old"));
        Assert.Equal(new[] { "new", "saved", "confirm", "deleted" }, events);
    }

    [Fact]
    public void ListerShowsOneButtonPerProjectOrTheEmptyFeedback()
    {
        var prefab = new GameObject("button");
        var pushed = new List<string>();
        prefab.AddComponent<StringMemory>().onPush.AddListener(pushed.Add);
        prefab.SetActive(false);
        var emptyFeedback = new GameObject("empty");
        emptyFeedback.SetActive(false);
        var listObject = new GameObject("list");
        // The list object stays inactive until every field is set, since updateOnEnable lists
        // projects as soon as it is enabled.
        listObject.SetActive(false);
        var lister = listObject.AddComponent<ProjectLister>();
        lister.updateOnEnable = true;
        lister.listParent = lister.transform;
        lister.listElementPrefab = prefab;
        lister.emptyFeedback = emptyFeedback;

        listObject.SetActive(true);
        // With no saved project, the empty feedback is shown.
        Assert.True(emptyFeedback.activeSelf);

        foreach (string id in new[] { "a", "b" }) { manager.CreateNewProject(id); manager.Save(); }
        lister.ListProjects();
        // Listing twice still leaves two buttons and hides the feedback; each name is pushed once
        // per listing, hence a, a, b, b.
        lister.ListProjects();
        Assert.False(emptyFeedback.activeSelf);
        Assert.Equal(2, lister.listParent.childCount);
        Assert.All(lister.projectButtons, b => Assert.True(b.activeSelf));
        Assert.Equal(new[] { "a", "b" }, lister.projectNames.OrderBy(n => n));
        Assert.Equal(new[] { "a", "a", "b", "b" }, pushed.OrderBy(n => n));
    }
}
