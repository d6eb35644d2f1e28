/*
 * Checks pose estimation against synthetic corners. Corners projects model points through a
 * pinhole of a given focal length and maps the pixels onto the ground seen by a downward main
 * camera. EstimatePoseFor solves from those points, and AssertAt compares the SuperCube transform
 * with the true pose. The second test checks that SimulationHandler sizes its placeholder from
 * millimetres and hands matching corners to PoseEstimation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PoseTests : SceneTest
{
    /// <summary>
    /// A 1.4 by 2 rectangle in the y = 0 plane, so its four points are coplanar and suit coplanar
    /// POSIT.
    /// </summary>
    static readonly Vector3[] window = { new Vector3(0, 0, 2), Vector3.zero, new Vector3(1.4f, 0, 0), new Vector3(1.4f, 0, 2) };

    /// <summary>
    /// The corners that a camera with this focal length sees from the pose, marked on the y = 0
    /// plane that Camera.main looks down on.
    /// </summary>
    static Vector2[] Corners(Quaternion q, Vector3 t, float focalLength, Vector3[] model = null)
    {
        return (model ?? window).Select(m =>
        {
            Vector3 p = q * m + t;
            // Each pixel is the centre plus focalLength * x / z; with 1500 and p = (0.7, 0, 3.5) a
            // corner lands 300 pixels right of centre. Depth 10 matches the camera height, so the
            // world point falls on y = 0.
            Vector3 screen = new Vector3(Screen.width / 2f + focalLength * p.x / p.z, Screen.height / 2f + focalLength * p.y / p.z, 10);
            Vector3 w = Camera.main.ScreenToWorldPoint(screen);
            return new Vector2(w.x, w.z);
        }).ToArray();
    }

    static void AssertAt(Transform cube, Quaternion q, Vector3 t, Vector3[] model = null)
    {
        foreach (Vector3 m in model ?? window)
            Assert.True(Vector3.Distance(cube.localRotation * m + cube.localPosition, q * m + t) < 1e-3f);
    }

    [Fact]
    public void PoseEstimationPlacesSuperCubeFromTheMarkedCorners()
    {
        Camera camera = Make<Camera>("Main Camera");
        camera.transform.position = new Vector3(0, 10, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        Transform cube = new GameObject("SuperCube").transform;
        PoseEstimation pose = Make<PoseEstimation>();
        pose.useCoplanarPosit = true;
        PoseEstimationProxy proxy = Make<PoseEstimationProxy>();
        float defaultFactor = -1;
        proxy.onDefaultFactor.AddListener(f => defaultFactor = f);
        Host.Frame();
        proxy.SetModelPoints(window);

        // Nearly face-on: turned 8 degrees, tipped 5.
        Quaternion faceOn = Quaternion.Euler(5, 8, 0) * Quaternion.Euler(-90, 0, 0);
        Vector3 near = new Vector3(-0.5f, -1.2f, 3.5f);
        PoseEstimation.EstimatePoseFor(Corners(faceOn, near, 1500));
        AssertAt(cube, faceOn, near);

        Input.keysDown.Add(KeyCode.A);
        Host.Frame();
        proxy.UpdateCurrentPose();
        // Key A selects the second coplanar solution, which sits more than 1 cm from the true one;
        // key B below returns to the first.
        Assert.Equal(pose.alternateTranslationVector, cube.localPosition);
        Assert.True(Vector3.Distance(cube.localPosition, near) > 0.01f);
        Input.keysDown.Add(KeyCode.B);
        Host.Frame();
        proxy.UpdateCurrentPose();
        AssertAt(cube, faceOn, near);

        Host.Run(0.5f);
        // After 0.5 s the proxy reports a default factor of 0.5, and applying it keeps the focal
        // length at 1500 and the pose unchanged.
        Assert.Equal(0.5f, defaultFactor);
        proxy.SetFocalLengthFactor(defaultFactor);
        Assert.Equal(1500, pose.focalLength);
        AssertAt(cube, faceOn, near);

        cube.localPosition = Vector3.zero;
        // Three corners are not enough, so the cube stays where it was put.
        PoseEstimation.EstimatePoseFor(Corners(faceOn, near, 1500).Take(3).ToArray());
        Assert.Equal(Vector3.zero, cube.localPosition);

        // Plain POSIT, for points off one plane, places the cube whichever pose is chosen.
        Vector3[] solid = { Vector3.zero, new Vector3(0.6f, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(0, 0, 0.4f) };
        // The solid's points lie along three separate axes, so they are not coplanar.
        pose.useCoplanarPosit = false;
        proxy.SetModelPoints(solid);
        Input.keysDown.Add(KeyCode.A);
        Host.Frame();
        PoseEstimation.EstimatePoseFor(Corners(faceOn, near, 1500, solid));
        AssertAt(cube, faceOn, near, solid);
    }

    static GameObject Part(string name, Component parent)
    {
        GameObject part = new GameObject(name);
        part.transform.SetParent(parent.transform, false);
        // Two vertices give each part a mesh with non-empty bounds; SetParent with false keeps the
        // part at its parent's origin.
        part.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.one * 0.1f } };
        part.AddComponent<MeshRenderer>();
        return part;
    }

    [Fact]
    public void PositioningEstimationSizesThePlaceholderAndHandsOverTheModelPoints()
    {
        SimulationHandler handler = Make<SimulationHandler>();
        handler.pep = handler.gameObject.AddComponent<PoseEstimationProxy>();
        handler.placeholder = new GameObject("placeholder").transform;
        SimuVoletRoulant vr = handler.simuVR = Make<SimuVoletRoulant>();
        vr.assembly = new SimuVoletRoulant.Description_VR
        {
            caissons = new[] { Part("caisson", vr) }, coulisseG = Part("coulisseG", vr), coulisseD = Part("coulisseD", vr),
            stores = new[] { Part("store0", vr), Part("store1", vr) }, storeFin = Part("storeFin", vr), storeMaterials = new Material[0],
            lames = Part("lame", vr), lameFin = Part("lameFin", vr)
        };
        SimuVoletBSO bso = handler.simuVBSO = Make<SimuVoletBSO>();
        GameObject slat = Part("lame", bso);
        Part("venitien_lame_accros_L", slat.transform);
        bso.assembly = new SimuVoletBSO.Description_VBSO
        {
            caissons = new[] { Part("caisson", bso) }, coulisseG = Part("coulisseG", bso), coulisseD = Part("coulisseD", bso),
            lames = slat, lameFin = Part("lameFin", bso), filBackG = Part("filBackG", bso), tigeG = Part("tigeG", bso), tigeD = Part("tigeD", bso)
        };
        PoseEstimation pose = Make<PoseEstimation>();

        handler.SetWidth(1200);
        handler.SetHeight(2150);
        handler.UpdatePositioningEstimation();
        // 1200 and 2150 millimetres become 1.2 and 2.15, and the placeholder is centred at half
        // its size so one corner sits at the origin.
        Vector3 size = new Vector3(1.2f, SimulationHandler.depth, 2.15f);
        Assert.Equal(size, handler.placeholder.localScale);
        Assert.Equal(size * 0.5f, handler.placeholder.localPosition);
        // After a frame PoseEstimation holds the corners in the window's order, scaled to the new
        // size.
        Host.Frame();
        Vector3[] corners = { new Vector3(0, 0, 2.15f), Vector3.zero, new Vector3(1.2f, 0, 0), new Vector3(1.2f, 0, 2.15f) };
        Assert.Equal(corners, pose.modelPoints);
    }
}
