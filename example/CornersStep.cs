// The start's corners step: a camera looks down on the plane at a tilt, the window's four corners are marked
// on the screen and the area is closed, the pose is estimated from them, and the overlay works out its figures.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class CornersStep
{
    public static void Run()
    {
        Console.WriteLine("Corners:");

        // The camera, 30 degrees off a face-on view of the plane y = 0; the estimated pose is given to SuperCube under it.
        Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
        cam.transform.localPosition = new Vector3(0.7f, 2.6f, -0.5f);
        cam.transform.localRotation = Quaternion.Euler(60, 0, 0);
        Transform superCube = new GameObject("SuperCube").transform;
        superCube.SetParent(cam.transform, false);

        // Pose estimation and the simulation with its two products.
        var pose = new GameObject("Simulation").AddComponent<PoseEstimation>();
        pose.useCoplanarPosit = true;
        pose.gameObject.AddComponent<PoseEstimationProxy>();
        var simulation = pose.gameObject.AddComponent<SimulationHandler>();
        simulation.placeholder = new GameObject("Placeholder").transform;
        simulation.simuVR = RollerShutter();
        simulation.simuVBSO = VenetianBlind();
        Host.Frame();

        // The focal length that the camera's field of view gives, set as the user sets the factor.
        float focal = Screen.height * 0.5f / Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2);
        PoseEstimation.UpdateFocalLengthFactor((focal - Screen.width) / (Screen.height - Screen.width));

        // The window: 1400 x 2000 mm on the plane, its corners in the order marked (bottom left, top left, top right, bottom right).
        Vector3[] window = { new Vector3(0, 0, 0), new Vector3(0, 0, 2), new Vector3(1.4f, 0, 2), new Vector3(1.4f, 0, 0) };
        simulation.SetWidth(1400);
        simulation.SetHeight(2000);
        simulation.UpdatePositioningEstimation();

        // The corners marked on the screen, then the area closed on its first point.
        var creator = new GameObject("Corners").AddComponent<ControlPointCreator>();
        var overlay = creator.gameObject.AddComponent<OverlayDisplayManager>();
        var marker = creator.gameObject.AddComponent<AutomaticControlPointCreator>();
        marker.screenControlPoints = Array.ConvertAll(window, p => (Vector2)cam.WorldToScreenPoint(p));
        Console.WriteLine("  marked on the screen: " + string.Join(" ", marker.screenControlPoints));
        Host.Frame();

        Bezier area = creator.transform.GetChild(0).GetComponent<Bezier>();
        Console.WriteLine("  area of " + area.curvePoints.Count + " points on the plane: " + string.Join(" ", area.curvePoints.ConvertAll(c => c.point.transform.position)));
        Console.WriteLine("  SuperCube stands at " + superCube.position + ", turned " + superCube.rotation.eulerAngles + " (the window's top left corner: " + window[1] + ")");

        // The overlay: the product's sizes by window height, the borders, the corners saved to the project.
        overlay.sizes = new[]
        {
            new OverlayDisplayManager.Size { height = 1000, torroria = 150, other = 185 },
            new OverlayDisplayManager.Size { height = 1800, torroria = 180, other = 230 },
            new OverlayDisplayManager.Size { height = 2400, torroria = 205, other = 265 },
            new OverlayDisplayManager.Size { height = 3000, torroria = 230, other = 300 }
        };
        overlay.overflowDisplay = new GameObject("Overflow").AddComponent<Text>();
        overlay.onNewSize.AddListener(s => Console.WriteLine("  product size: " + s));
        overlay.onNewOverlap.AddListener(s => Console.WriteLine("  overlap: " + s));
        overlay.onCornerSave.AddListener(ProjectManager.instance.SetCorners);
        overlay.SaveCorners();
        Console.WriteLine("  corners saved in the project: " + string.Join(" ", ProjectManager.activeProject.internalSimulation.corners));
        overlay.SetHeight("2000");
        overlay.SetBorder("120");
        overlay.SetLowerBorder("50");
        foreach (bool main in new[] { true, false })
        {
            overlay.ShowMainProduct(main);
            Console.WriteLine("  " + (main ? "main" : "other") + " product: " + overlay.overflowDisplay.text + ", surface " + overlay.meshSurface.material.color
                + ", lower corners at " + area.curvePoints[0].point.transform.position + " " + area.curvePoints[3].point.transform.position);
        }
    }

    static SimuVoletRoulant RollerShutter()
    {
        var go = new GameObject("RollerShutter");
        var simu = go.AddComponent<SimuVoletRoulant>();
        SimuVoletRoulant.Description_VR a = simu.assembly;
        a.caissons = new[] { Part("box", go, new Vector3(1, 0.2f, 0.2f)) };
        a.coulisseG = Part("railL", go, new Vector3(0.05f, 0.05f, 1));
        a.coulisseD = Part("railR", go, new Vector3(0.05f, 0.05f, 1));
        a.stores = new[] { Part("insectScreen", go, new Vector3(1, 0.01f, 1)), Part("store", go, new Vector3(1, 0.01f, 1)) };
        a.storeFin = Part("endBar", go, new Vector3(1, 0.03f, 0.03f));
        a.lames = Part("slat", go, new Vector3(1, 0.01f, 0.04f));
        a.lameFin = Part("endSlat", go, new Vector3(1, 0.02f, 0.05f));
        return simu;
    }

    static SimuVoletBSO VenetianBlind()
    {
        var go = new GameObject("VenetianBlind");
        var simu = go.AddComponent<SimuVoletBSO>();
        SimuVoletBSO.Description_VBSO a = simu.assembly;
        a.caissons = new[] { Part("box", go, new Vector3(1, 0.2f, 0.2f)) };
        a.coulisseG = Part("railL", go, new Vector3(0.05f, 0.05f, 1));
        a.coulisseD = Part("railR", go, new Vector3(0.05f, 0.05f, 1));
        a.lames = Part("slat", go, new Vector3(1, 0.08f, 0.01f));
        a.lamesOverlap = 0.01f;
        Part("venitien_lame_accros_L", a.lames, new Vector3(0.01f, 0.02f, 0.01f));
        a.lameFin = Part("endSlat", go, new Vector3(1, 0.05f, 0.05f));
        a.filBackG = Part("filBackG", go, new Vector3(0.002f, 0.002f, 1));
        a.tigeG = Part("tigeG", go, new Vector3(0.005f, 0.005f, 1));
        a.tigeD = Part("tigeD", go, new Vector3(0.005f, 0.005f, 1));
        return simu;
    }

    /// <summary>A part under parent whose mesh is a box of that size around its pivot.</summary>
    static GameObject Part(string name, GameObject parent, Vector3 size)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.AddComponent<MeshFilter>().mesh.vertices = new[] { size * -0.5f, size * 0.5f };
        return go;
    }
}
