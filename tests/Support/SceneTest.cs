using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene, with its own data folder and the app's statics cleared.</summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "ws-tests", Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Host.Reset();
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Application.logToConsole = false;
        Screen.width = 1080;
        Screen.height = 1920;
        PictureManager.loadedPictures.Clear();
        ProjectManager.activeProject = null;
        ProjectManager.activeSimulationType = ProjectManager.SimulationType.Interior;
        ColorHandler.linkedObjects = null;
        PoseEstimation.instance = null;
        PoseEstimation.type = PoseEstimation.EstimationType.Best;
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(dataPath, true);
    }

    /// <summary>A GameObject with the component, as the scene holds it.</summary>
    protected static T Make<T>(string name = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }
}
