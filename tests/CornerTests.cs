/*
 * Scene tests for the corner-marking components. A camera looks at a 1.4 by 2 rectangle on the
 * ground plane, and the rectangle's corners are projected to screen points. The tests check that
 * marking those points builds a closed Bezier area, and that this area feeds pose estimation and
 * the overlay and showroom size reports. They also check that corners saved in a project return to
 * the area. Host.Frame and Host.Run advance simulated frames and time between setting inputs and
 * reading results.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CornerTests : SceneTest
{
    /// <summary>
    /// Quaternion.Euler(pitch, 0, 0) tilts the camera's view down by pitch degrees about the x
    /// axis. At 60 degrees from (0.7, 2.6, -0.5), the camera faces the window's centre line; at 90
    /// it looks straight down.
    /// </summary>
    static Camera Cam(Vector3 position, float pitch)
    {
        var cam = Make<Camera>();
        cam.transform.localPosition = position;
        cam.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
        return cam;
    }

    /// <summary>
    /// WorldToScreenPoint returns a Vector3 whose z is the depth, and converting it to Vector2
    /// drops that depth, leaving only pixel x and y.
    /// </summary>
    static Vector2 Screen2(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    /// <summary>
    /// The tolerance is a thousandth of a unit in distance, which absorbs float error from
    /// projecting to the screen and back.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual); }

    /// <summary>The four corners marked and the area closed, as AutomaticControlPointCreator does.</summary>
    static Bezier Area(ControlPointCreator cpc, params Vector2[] points)
    {
        // Appending points[0] gives the first point a second time, so four corners take five
        // calls. The helper then expects the finished area to be the creator's first child.
        foreach (Vector2 p in points.Append(points[0])) cpc.CreateAtScreenPoint(p);
        return cpc.transform.GetChild(0).GetComponent<Bezier>();
    }

    /// <summary>
    /// The corners run around the rectangle in order: x spans 0 to 1.4 and z spans 0 to 2, all at y
    /// 0.
    /// </summary>
    static readonly Vector3[] window = { new Vector3(0, 0, 0), new Vector3(0, 0, 2), new Vector3(1.4f, 0, 2), new Vector3(1.4f, 0, 0) };

    [Fact]
    public void MarkedCornersMakeAClosedAreaOnThePlaneForPoseEstimation()
    {
        Cam(new Vector3(0.7f, 2.6f, -0.5f), 60);
        var pose = Make<PoseEstimation>();
        Host.Frame();
        var marker = Make<AutomaticControlPointCreator>("Corners");
        var cpc = marker.gameObject.AddComponent<ControlPointCreator>();
        // The screen points are set before the frame runs, and the single frame that follows is
        // enough for the marker to build the whole area.
        marker.screenControlPoints = window.Select(Screen2).ToArray();
        Host.Frame();

        Assert.Equal(1, cpc.transform.childCount);
        Bezier area = cpc.transform.GetChild(0).GetComponent<Bezier>();
        Assert.Equal(4, area.curvePoints.Count);
        for (int i = 0; i < 4; i++)
        {
            Near(window[i], area.curvePoints[i].point.transform.position);
            Vector2 s = marker.screenControlPoints[i];
            // Pose estimation measures image points from the centre of the 1080 by 1920 screen,
            // with z set to 0. For example, screen point (540, 960) becomes (0, 0, 0).
            Near(new Vector3(s.x - 540, s.y - 960, 0), pose.imagePoints[i]);
        }
        Mesh surface = area.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(4, surface.vertices.Length);
        // Six triangle indices mean two triangles, which fill the quad through its four vertices.
        Assert.Equal(6, surface.triangles.Length);

        // Another point after the closed area starts a new area. That new area goes in front as
        // child 0, holding one curve point, while the closed one moves to index 1.
        cpc.CreateAtScreenPoint(new Vector2(540, 960));
        Assert.Equal(2, cpc.transform.childCount);
        Assert.Single(cpc.transform.GetChild(0).GetComponent<Bezier>().curvePoints);

        var rect = Make<RectangleControlPointCreator>("Rect");
        var rcpc = rect.gameObject.AddComponent<ControlPointCreator>();
        rect.rectTransform = new GameObject("Frame", typeof(RectTransform)).transform as RectTransform;
        rect.rectTransform.anchoredPosition = new Vector2(-200, -300);
        // The frame's box is worked out from the screen centre (540, 960): the anchored position
        // gives the lower-left corner at (340, 660), and adding the 400 by 500 size gives the
        // top-right corner at (740, 1160).
        rect.rectTransform.sizeDelta = new Vector2(400, 500);
        // No points exist after 0.5 s, but all four exist by 1.1 s in total, so the rectangle
        // creator acts after a delay somewhere in that span.
        Host.Run(0.5f);
        Assert.Equal(0, rcpc.transform.childCount);
        Host.Run(0.6f);
        var corners = new[] { new Vector2(340, 660), new Vector2(340, 1160), new Vector2(740, 1160), new Vector2(740, 660) };
        List<Bezier.CurvePoint> points = rcpc.transform.GetChild(0).GetComponent<Bezier>().curvePoints;
        Assert.Equal(4, points.Count);
        // Each created corner, projected back to the screen, lands on the frame's corner. The
        // order runs lower left, upper left, upper right, lower right.
        for (int i = 0; i < 4; i++) Near(corners[i], Screen2(points[i].point.transform.position));
    }

    [Fact]
    public void OverlayReportsTheProductAgainstTheWindowAndKeepsItsCorners()
    {
        Cam(new Vector3(0.7f, 2.6f, -0.5f), 60);
        var manager = Make<ProjectManager>();
        Host.Frame();
        manager.CreateNewProject("p");
        var overlay = Make<OverlayDisplayManager>("Corners");
        Bezier area = Area(overlay.gameObject.AddComponent<ControlPointCreator>(), window.Select(Screen2).ToArray());
        overlay.sizes = new[]
        {
            new OverlayDisplayManager.Size { height = 1000, torroria = 150, other = 185 },
            new OverlayDisplayManager.Size { height = 1800, torroria = 180, other = 230 },
            new OverlayDisplayManager.Size { height = 3000, torroria = 230, other = 300 }
        };
        overlay.overflowDisplay = Make<Text>();
        var texts = new List<string>();
        overlay.onNewSize.AddListener(texts.Add);
        overlay.onNewSizeDelta.AddListener(texts.Add);
        overlay.onNewOverlap.AddListener(texts.Add);
        overlay.onNewOverlapPercentage.AddListener(texts.Add);
        overlay.onCornerSave.AddListener(manager.SetCorners);
        // SaveCorners sends the area's corners through onCornerSave to the manager, which stores
        // them on the active project's internalSimulation.
        overlay.SaveCorners();
        Assert.Equal(window.Length, ProjectManager.activeProject.internalSimulation.corners.Length);

        overlay.SetHeight("1500");
        overlay.SetBorder("120");
        overlay.SetLowerBorder("50");
        overlay.ShowMainProduct(true);
        // For a 1500 height, the main product reads the 1000 row's 150. The gap to the other
        // product is 185 - 150 = 35, and the overlap past the 120 border is 150 - 120 = 30. The
        // percentage is 30 / 1330, where 1330 = 1500 - 120 - 50, giving 2.3%.
        Assert.Equal(new[] { "150 mm", "35 mm", "30 mm", "2.3%", "35 mm" }, texts);
        Assert.Equal("30/1330 => 2.3%", overlay.overflowDisplay.text);
        Assert.Equal(Color.white, area.transform.GetChild(0).GetComponent<MeshRenderer>().material.color);
        // The area's first corner moves to 30/1330 of the way from window[1] toward window[0].
        // That puts it at z = 2 - 2 * 30 / 1330, or about 1.955, leaving a band of the overlap's
        // share of the height.
        Near(Vector3.Lerp(window[1], window[0], 30f / 1330), area.curvePoints[0].point.transform.position);

        texts.Clear();
        overlay.ShowMainProduct(false);
        Assert.Equal("185 mm", texts[0]);
        // The other product gives an overlap of 185 - 120 = 65 over the same 1330, which is 4.9%.
        Assert.Equal("65/1330 => 4.9%", overlay.overflowDisplay.text);
        Assert.Equal(Color.red, area.transform.GetChild(0).GetComponent<MeshRenderer>().material.color);

        // Feeding back the saved corners restores all four curve points to the window, including
        // the first one that ShowMainProduct moved.
        overlay.SetCorners(ProjectManager.activeProject.internalSimulation.corners);
        for (int i = 0; i < 4; i++) Near(window[i], area.curvePoints[i].point.transform.position);
    }

    [Fact]
    public void ShowroomComparesTheProducts()
    {
        var showroom = Make<ShowroomDisplayManager>();
        showroom.sizes = new[]
        {
            new OverlayDisplayManager.Size { height = 1000, torroria = 150, other = 185 },
            new OverlayDisplayManager.Size { height = 1800, torroria = 180, other = 230 }
        };
        showroom.overflowImage = new GameObject("Overflow", typeof(RectTransform)).AddComponent<Image>();
        showroom.darkenImage = Make<Image>();
        showroom.magnifyFactor = 2;
        var texts = new List<string>();
        var noOverflow = new List<bool>();
        showroom.onNewSize.AddListener(texts.Add);
        showroom.onNewOverflow.AddListener(texts.Add);
        showroom.onNewComparative.AddListener(texts.Add);
        showroom.onNoOverflowFeedback.AddListener(noOverflow.Add);
        showroom.SetHeight("1500");
        showroom.SetBorder("160");

        showroom.UpdateOverlay(true);
        showroom.UpdateOverlay(false);
        // With a 160 border, the overflow is 150 - 160 = -10 for the main product and 185 - 160 =
        // 25 for the other. Both reports give 185 - 150 = 35 for the comparison.
        Assert.Equal(new[] { "150 mm", "-10 mm", "35 mm", "185 mm", "25 mm", "35 mm" }, texts);
        Assert.Equal(new[] { true, false }, noOverflow);
        // The drawn overflow height is the 25 overflow times the magnifyFactor of 2.
        Assert.Equal(50, ((RectTransform)showroom.overflowImage.transform).sizeDelta.y, 3);
        Assert.Equal(Color.red, showroom.overflowImage.color);
        Assert.Equal(0.2f, showroom.darkenImage.color.a, 3);
    }

    [Fact]
    public void SimplePoseEstimationPlacesTheTargetAtTheMarkedHeightsDistance()
    {
        Camera cam = Cam(new Vector3(0, 3, 0), 90);
        var canvas = Make<Canvas>();
        var simple = Make<SimplePoseEstimation>("Simple", canvas.transform);
        simple.target = new GameObject("Target").transform;
        Vector3[] marked = { new Vector3(-0.3f, 0, -0.5f), new Vector3(-0.3f, 0, 0.5f), new Vector3(0.3f, 0, 0.5f), new Vector3(0.3f, 0, -0.5f) };
        Area(Make<ControlPointCreator>(), marked.Select(Screen2).ToArray());

        // 1 m marked at 3 m: a 2000 mm object seen that high stands 6 m away, on the ray through the top left corner.
        simple.SetSize(2000);
        simple.Estimate();
        Near(cam.transform.position + (marked[1] - cam.transform.position) * 2, simple.target.position);
    }

    [Fact]
    public void CornerProxySendsTheActiveProjectsCornersToTheArea()
    {
        Cam(new Vector3(0.7f, 2.6f, -0.5f), 60);
        var manager = Make<ProjectManager>();
        Host.Frame();
        manager.CreateNewProject("p");
        // The inside corners are the window shifted by 0.1 in x and z; the outside corners are the
        // window halved.
        Vector3[] inside = window.Select(p => p + new Vector3(0.1f, 0, 0.1f)).ToArray();
        Vector3[] outside = window.Select(p => p * 0.5f).ToArray();
        // These corners go to the new project's starting simulation, which the test later selects
        // again by the name "interior".
        manager.SetCorners(inside);
        manager.SetActiveSimulation("exterior");
        manager.SetCorners(outside);

        var overlay = Make<OverlayDisplayManager>("Corners");
        var screen = new GameObject("Screen");
        screen.SetActive(false);
        var proxy = screen.AddComponent<PMCornerProxy>();
        var sent = new List<Vector3[]>();
        proxy.onNewCorners.AddListener(sent.Add);
        proxy.onNewCorners.AddListener(overlay.SetCorners);
        // Activating the object makes the proxy send the active simulation's corners once.
        // Assert.Same shows that the stored array itself is sent, not a copy.
        screen.SetActive(true);
        Assert.Same(outside, sent.Single());

        Host.Run(0.6f);
        Bezier area = Area(overlay.gameObject.AddComponent<ControlPointCreator>(), window.Select(Screen2).ToArray());
        Host.Run(0.6f);
        // The overlay received the corners before its area existed. Once the area is built on the
        // window points, its curve points still end up at those earlier corners.
        for (int i = 0; i < 4; i++) Near(outside[i], area.curvePoints[i].point.transform.position);

        manager.SetActiveSimulation("interior");
        screen.SetActive(false);
        // Turning the object off and on again sends the newly active simulation's corners, and the
        // area moves to them.
        screen.SetActive(true);
        Assert.Same(inside, sent.Last());
        for (int i = 0; i < 4; i++) Near(inside[i], area.curvePoints[i].point.transform.position);
    }
}
