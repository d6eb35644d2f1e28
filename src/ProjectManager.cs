/*
 * Keeps the currently open project in static state and routes edits, saving, loading and deletion
 * for it. Static methods raise their result events through `instance`, which is only set in
 * `Start`, so they need that to have run first. Loading reads the project through
 * `ProjectData.Load`, then registers its optional interior and exterior photos with
 * `PictureManager`. Deletion takes two calls: a request stores the id and asks for confirmation,
 * and the confirmation removes the folder. The setters write to the simulation of the active
 * project that `activeSimulationType` selects, and instance wrappers let editor-bound UI events
 * reach the static routines.
 */
using System.IO;


using UnityEngine;

public class ProjectManager : MonoBehaviour
{
    //*The class that manage the loading, creation, deletion and accessing of our projects and associated resources

    //**********************************Static

    public static string projectsPath;
    /// <summary>
    /// Chooses which simulation of `activeProject` the setters write to; it starts as `Interior`,
    /// the enum's zero value, until `SetActiveSimulation` changes it.
    /// </summary>
    public static SimulationType activeSimulationType;
    /// <summary>
    /// Every static method that raises an event dereferences this, so it must be assigned by
    /// `Start` first.
    /// </summary>
    public static ProjectManager instance;


    //**********************************Specific

    public static ProjectData activeProject;

    /// <summary>
    /// Copied from `activeProject` every frame in `Update`, so the static project is visible in the
    /// Inspector.
    /// </summary>
    public ProjectData debugProject;

    public enum SimulationType { Interior, Exterior, Showroom };
    public Zalriria.StandardEvents.BasicEvent onNew;
    public Zalriria.StandardEvents.BasicEvent onSaved;
    public Zalriria.StandardEvents.BasicEvent onLoaded;
    public Zalriria.StandardEvents.BasicEvent onDeleteConfirmation;
    public Zalriria.StandardEvents.BasicEvent onDeleted;
    /// <summary>
    /// Receives a readable message, for example "Unable to load project: house1".
    /// </summary>
    public Zalriria.StandardEvents.StringEvent onError;

    //**********************************Functions
    
    public static void SaveProject()
    {
        // Needs both `activeProject` and `instance` to be non-null.
        activeProject.Save();

        instance.onSaved.Invoke();
    }

    public static void LoadProject(string id)
    {
        // As an `out` argument, `activeProject` is overwritten by `Load` even when it returns
        // false.
        if (ProjectData.Load(id, out activeProject))
        {
            // Runs before either photo is registered, so the two registrations below follow the
            // clear.
            PictureManager.ClearLoadedPictures();

            // The path is the projects folder, then the id, then the file name, e.g.
            // ".../projects/house1/int.jpg".
            if (File.Exists(projectsPath + activeProject.projectID + "/int.jpg"))
            {
                // The id is set before `Register`, so the texture registered next is paired with
                // "int".
                PictureManager.SetNextPictureID("int");

                // The 2x2 size is temporary: `LoadImage` resizes the texture to the decoded image.
                Texture2D intTex = new Texture2D(2, 2);
                intTex.name = "int";

                // `LoadImage` returns false for bytes it cannot decode, and then the texture is
                // not registered.
                if (intTex.LoadImage(File.ReadAllBytes(projectsPath + activeProject.projectID + "/int.jpg")))
                {
                    PictureManager.Register(intTex);
                }
            }

           

            if (File.Exists(projectsPath + activeProject.projectID + "/ext.jpg"))
            {
                PictureManager.SetNextPictureID("ext");

                Texture2D extTex = new Texture2D(2, 2);
                extTex.name = "ext";
                if (extTex.LoadImage(File.ReadAllBytes(projectsPath + activeProject.projectID + "/ext.jpg")))
                {
                    PictureManager.Register(extTex);
                }
            }

            

            

            // Raised after a successful load even when neither photo file exists.
            instance.onLoaded.Invoke();
        }
        else
        {
            instance.onError.Invoke("Unable to load project: " + id);
        }


        
    }

    /// <summary>
    /// Holds the id between the request and the confirmation.
    /// </summary>
    public static string projectToDelete;
    public static void DeleteProject(string id)
    {
        projectToDelete = id;

        // Nothing is deleted yet; a listener is expected to ask the user and then call
        // `ConfirmDelete`.
        instance.onDeleteConfirmation.Invoke();
    }

    public static void ConfirmDeleteProject()
    {
        // If the folder is already gone, nothing is removed and `onDeleted` is not raised.
        if (Directory.Exists(projectsPath + projectToDelete))
        {
            // `true` makes the delete recursive, removing the saved photos and the other contents
            // along with the folder.
            Directory.Delete(projectsPath + projectToDelete, true);

            instance.onDeleted.Invoke();
        }
    }


    //**********************************Monobehaviours

    private void Start()
    {
        instance = this;

        // Every project lives in its own subfolder under this path, named by its id.
        projectsPath = Application.persistentDataPath + "/projects/";
        // `CreateDirectory` does nothing if the folder already exists, so this is harmless on
        // later runs.
        Directory.CreateDirectory(projectsPath);

        // Keeps this component alive across scene loads, so `instance` stays valid.
        DontDestroyOnLoad(this);
    }

    private void Update()
    {
        debugProject = activeProject;
    }


    //**********************************Instance functions
    public void CreateNewProject(string id)
    {
        // Replaces the active project in memory without saving the previous one.
        activeProject = new ProjectData(id);

        onNew.Invoke();
    }

    public void SetActiveSimulation(string type)
    {
        // Only the lowercase names match; any other string leaves the current type unchanged.
        switch (type)
        {
            case "interior":
                activeSimulationType = SimulationType.Interior;
                break;
            case "exterior":
                activeSimulationType = SimulationType.Exterior;
                break;
            case "showroom":
                activeSimulationType = SimulationType.Showroom;
                break;
        }
    }

    public void SetCorners(Vector3[] corners)
    {
        // With no open project, corners are ignored; the showroom case also discards them.
        if (activeProject == null) return;

        switch (activeSimulationType)
        {
            case SimulationType.Interior:
                activeProject.internalSimulation.SetCorners(corners);
                break;
            case SimulationType.Exterior:
                activeProject.externalSimulation.SetCorners(corners);
                break;
            case SimulationType.Showroom:
                break;
            default:
                break;
        }
    }

    public void SetDimensions(Vector3Int vec)
    {
        Debug.Log("SetDimensions " + activeSimulationType + ": " + vec);
        // Unlike corners, dimensions apply to all three simulation types.
        switch (activeSimulationType)
        {
            case SimulationType.Interior:
                activeProject.internalSimulation.SetDimensions(vec);
                break;
            case SimulationType.Exterior:
                activeProject.externalSimulation.SetDimensions(vec);
                break;
            case SimulationType.Showroom:
                activeProject.showroomSimulation.SetDimensions(vec);
                break;
            default:
                break;
        }
    }

    public void SetPosition(Vector3 vec)
    {
        // Position and rotation are only stored for the exterior simulation; the other types
        // ignore them.
        switch (activeSimulationType)
        {
            case SimulationType.Interior:
                break;
            case SimulationType.Exterior:
                activeProject.externalSimulation.SetPosition(vec);
                break;
            case SimulationType.Showroom:
                break;
            default:
                break;
        }
    }

    public void SetRotation(Quaternion rot)
    {
        switch (activeSimulationType)
        {
            case SimulationType.Interior:
                break;
            case SimulationType.Exterior:
                activeProject.externalSimulation.SetRotation(rot);
                break;
            case SimulationType.Showroom:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// These instance wrappers exist so UI events bound in the editor, which need an instance
    /// method, can call the static routines.
    /// </summary>
    public void Save()
    {
        SaveProject();
    }

    public void Load(string id)
    {
        LoadProject(id);
    }

    public void Delete(string id)
    {
        DeleteProject(id);
    }

    public void ConfirmDelete()
    {
        ConfirmDeleteProject();
    }
}
