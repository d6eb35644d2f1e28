/*
 * Drives tool, relay, condition, lifecycle and input components through the test Host's frames and
 * timed runs, with Input, Screen and Camera values set by each test. Listeners append labels or
 * values to the shared got list, and most tests compare the whole list, so the order in which
 * events fire is part of what is checked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalriria.StandardEvents;
using Zalriria.Tools;

public class ToolTests : SceneTest
{
    readonly List<string> got = new List<string>();

    /// <summary>
    /// This uses Vector3's == operator instead of the distance tolerance used in SimulationTests.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, expected + " != " + actual); }

    // Fields set before Awake and OnEnable.
    static T Inactive<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Each time the event fires, it appends its label to got.
    /// </summary>
    BasicEvent Says(string what)
    {
        var e = new BasicEvent();
        e.AddListener(() => got.Add(what));
        return e;
    }

    [Fact]
    public void ToolsMoveTurnAndScaleTheTargetByInput()
    {
        // Yawed 90°, the camera's right is world -z and its up is world y.
        Make<Camera>().transform.rotation = Quaternion.Euler(0, 90, 0);
        Transform target = new GameObject("Target").transform;
        var move = Make<MoveTool>();
        move.target = target;
        move.inputFactor = 0.1f;
        // Delta (10, 20) times 0.1 moves the target one unit along camera right and two up, giving
        // (0, 2, -1).
        Input.touches.Add(new Touch { deltaPosition = new Vector2(10, 20) });
        Host.Frame();
        Near(new Vector3(0, 2, -1), target.position);
        // With a second touch down, the move tool leaves the target where it was.
        Input.touches.Add(new Touch());
        Host.Frame();
        Near(new Vector3(0, 2, -1), target.position);

        move.enabled = false;
        var turn = Make<RotationTool>();
        turn.target = target;
        turn.inputFactor = 1;
        Input.touches.RemoveAt(1);
        // A 90 pixel horizontal drag at factor 1 turns the target 90°, carrying its right axis to
        // world up.
        Input.touches[0] = new Touch { deltaPosition = new Vector2(90, 0) };
        Host.Frame();
        Near(Vector3.up, target.rotation * Vector3.right);
        turn.useButtons = true;
        Host.Frame();
        // With useButtons on, Vertical and Horizontal turn by the given degrees; two axes are
        // checked because one alone would not pin the rotation.
        turn.Vertical(90);
        turn.Horizontal(-90);
        Near(Vector3.right, target.rotation * Vector3.right);
        Near(new Vector3(0, -1, 0), target.rotation * Vector3.forward);

        var scale = Make<ScalingTool>();
        scale.target = target;
        scale.inputFactor = 0.5f;
        Input.touches.Clear();
        // A scroll of 2 at factor 0.5 takes the scale from 1 to 2.
        Input.mouseScrollDelta = new Vector2(0, 2);
        Host.Frame();
        Near(new Vector3(2, 2, 2), target.localScale);
        Input.mouseScrollDelta = Vector2.zero;
        // Two touches begin 100 pixels apart and then spread to 104; at factor 0.5 this pinch
        // takes the scale from 2 to 4.
        Input.touches.Add(new Touch { position = new Vector2(0, 100), phase = TouchPhase.Began });
        Input.touches.Add(new Touch { phase = TouchPhase.Began });
        Host.Frame();
        Input.touches[0] = new Touch { position = new Vector2(0, 104), phase = TouchPhase.Moved };
        Input.touches[1] = new Touch { phase = TouchPhase.Moved };
        Host.Frame();
        Near(new Vector3(4, 4, 4), target.localScale);
        scale.onScaleInit.AddListener(f => got.Add("init " + f));
        scale.onScale.AddListener(v => got.Add("scale " + v));
        // onScaleInit reports the starting scale's x, which is 3, and SetScale applies 1.5 to
        // every axis regardless of it.
        scale.SetStartingScale(new Vector3(3, 4, 5));
        scale.SetScale(1.5f);
        Assert.Equal(new[] { "init 3", "scale (1.50, 1.50, 1.50)" }, got);
        Near(Vector3.one * 1.5f, target.localScale);
    }

    [Fact]
    public void ZoomKeepsTheScreenPointAndPopsTheSliderValue()
    {
        Make<Camera>();
        var target = new GameObject("Target");
        target.transform.localPosition = new Vector3(1, 2, 10);
        var zoom = Make<ZoomTool>();
        zoom.target = target;
        // zoomSize 5 sets the range to -5..5, and Initialize reports it with a start of 0.
        zoom.zoomSize = 5;
        zoom.onSetZoomMin.AddListener(f => got.Add("min " + f));
        zoom.onSetZoomMax.AddListener(f => got.Add("max " + f));
        zoom.onZoomChange.AddListener(f => got.Add("zoom " + f));
        zoom.Initialize();
        // Zooming to -4 moves the target along the ray from the camera at the origin to 0.6 of its
        // distance, so its screen point stays put: z 10 becomes 6.
        zoom.SetZoom(-4);
        Near(new Vector3(0.6f, 1.2f, 6), target.transform.position);
        // PopZoom re-sends the current value, which is the last zoom of -4.
        zoom.PopZoom();
        Assert.Equal(new[] { "min -5", "max 5", "zoom 0", "zoom -4" }, got);
    }

    [Fact]
    public void TurntableSpinsAHundredDegreesPerSecond()
    {
        var table = Make<Rotate>();
        table.transform.eulerAngles = new Vector3(0, 10, 0);
        // Starting at 10°, half a second at 100° per second reaches 60°.
        Host.Run(0.5f);
        Assert.Equal(60, table.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void RelaysSendTheirValuesAndIgnoreUnparseableText()
    {
        var toFloat = Make<ToFloatEvent>();
        toFloat.onEvaluation.AddListener(f => got.Add("float " + f));
        // Unparseable text sends nothing, so twelve adds no entry.
        toFloat.Evaluate("12");
        toFloat.Evaluate("twelve");
        var text = Make<TextParameters>();
        // The backslash-n in baseText comes out as a newline, and before SetParameter is called
        // the <w> tag is replaced by nothing.
        text.baseText = "Width:\\n<w> mm";
        text.parameterID = "w";
        text.onTextUpdate.AddListener(got.Add);
        Host.Frame();
        text.SetParameter("120");
        var vector = Make<Vector3IntComponentEditor>();
        vector.onPop.AddListener(v => got.Add("vector " + v));
        vector.SetX("3");
        // An unparseable y leaves that component at 0.
        vector.SetY("y");
        vector.SetZ("-2");
        vector.PopVector();
        var memory = Make<StringMemory>();
        memory.onPush.AddListener(s => got.Add("push " + s));
        memory.onPop.AddListener(s => got.Add("pop " + s));
        // Popping an empty memory sends nothing.
        memory.PopString();
        memory.PushString("p1");
        memory.PopString();
        var proxy = Make<TransformProxyEvent>();
        proxy.transform.localPosition = new Vector3(1, 2, 3);
        proxy.onPos.AddListener(v => got.Add("pos " + v));
        proxy.onScale.AddListener(v => got.Add("size " + v));
        proxy.onRot.AddListener(q => got.Add("rot " + q * Vector3.forward));
        proxy.initRotation = new Vector3(0, 90, 0);
        // An initial yaw of 90° maps forward to world x, which is the logged rot value.
        proxy.InitRotation();
        proxy.PopPosition();
        proxy.PopRotation();
        proxy.PopScale();
        Assert.Equal(new[] { "float 12", "Width:\n mm", "Width:\n120 mm", "vector (3, 0, -2)", "push p1", "pop p1",
            "pos (1.00, 2.00, 3.00)", "rot (1.00, 0.00, 0.00)", "size (1.00, 1.00, 1.00)" }, got);

        var colour = Make<uiImageColorHandler>();
        colour.image = Make<Image>();
        // 51 / 255 = 0.2 on each channel, and alpha 255 gives 1.
        colour.SetGreyScaleBase255("51");
        colour.SetAlpha("255");
        // Unlike the text relays above, an unparseable grey level throws, and the colour set
        // before it stays.
        Assert.Throws<FormatException>(() => colour.SetGreyScale("grey"));
        Assert.True(new Color(0.2f, 0.2f, 0.2f, 1) == colour.image.color);
    }

    [Fact]
    public void ConditionsSendTheMatchingEvent()
    {
        var inverter = Make<BoolEventInverter>();
        inverter.onEvent.AddListener(b => got.Add("not " + b));
        // InvertBool with no argument sends not True, as if it were given false.
        inverter.InvertBool(true);
        inverter.InvertBool();
        var split = Make<BoolEventDecomposer>();
        split.onTrue = Says("true");
        split.onFalse = Says("false");
        split.Process(true);
        split.InvertBool(false);
        var compare = Make<StringCompareEvent>();
        compare.compareType = StringTools.StringTest.StartsWith;
        compare.compareReference = "ext";
        compare.onCompare.AddListener(b => got.Add("ext? " + b));
        // The leading space is expected not to block a StartsWith match.
        compare.Compare(" exterior");
        compare.Compare("interior");
        var identical = Make<IdenticalStringEvents>();
        identical.data = new[]
        {
            new IdenticalStringEvents.EventStringData { reference = "int", onIsReference = Says("int") },
            new IdenticalStringEvents.EventStringData { reference = "ext", onIsReference = Says("ext") }
        };
        // Only the matching entry fires; showroom matches none and adds nothing.
        identical.Check("ext");
        identical.Check("showroom");
        Assert.Equal(new[] { "not False", "not True", "true", "false", "ext? True", "ext? False", "ext" }, got);
    }

    [Fact]
    public void LifecycleEventsTimersAndLinkedDisplays()
    {
        UnityCallbackEvents Callbacks(bool ignore)
        {
            var c = Inactive<UnityCallbackEvents>();
            c.ignoreEvents = ignore;
            c.onAwake = Says("awake");
            c.onStart = Says("start");
            c.onEnable = Says("enable");
            c.onFirstEnable = Says("first");
            c.onDisable = Says("disable");
            c.gameObject.SetActive(true);
            return c;
        }
        // With ignoreEvents set, this instance logs nothing.
        Callbacks(true);
        GameObject callbacks = Callbacks(false).gameObject;
        Host.Frame();
        callbacks.SetActive(false);
        callbacks.SetActive(true);
        // first fires only on the first enable, start fires after one frame, and re-enabling sends
        // disable and then enable.
        Assert.Equal(new[] { "awake", "enable", "first", "start", "disable", "enable" }, got);

        got.Clear();
        var timer = Inactive<Timer>();
        timer.delay = 0.5f;
        timer.runOnEnable = true;
        timer.onTimeOut.AddListener(() => got.Add("timeout"));
        // This active timer, left without runOnEnable, sends no idle during the runs below.
        var idle = Make<Timer>();
        idle.onTimeOut.AddListener(() => got.Add("idle"));
        timer.gameObject.SetActive(true);
        Host.Run(0.45f);
        Assert.Empty(got);
        // 0.45 s is short of the 0.5 s delay; over the next second the timer fires exactly once.
        Host.Run(1);
        Assert.Equal(new[] { "timeout" }, got);
        // Run restarts the delay from zero.
        timer.Run();
        Host.Run(0.45f);
        Assert.Single(got);
        Host.Run(0.1f);
        Assert.Equal(new[] { "timeout", "timeout" }, got);

        var reference = new GameObject("Reference");
        reference.SetActive(false);
        var hide = Inactive<HideIfNoneActive>();
        hide.referenceElements = new[] { reference };
        hide.gameObject.SetActive(true);
        // The empty check is not immediate: the object is still shown at 0.05 s and hidden by 0.15
        // s.
        Host.Run(0.05f);
        Assert.True(hide.gameObject.activeSelf);
        Host.Run(0.1f);
        Assert.False(hide.gameObject.activeSelf);
        reference.SetActive(true);
        hide.autoCheckOnActive = true;
        hide.gameObject.SetActive(true);
        // With autoCheckOnActive it keeps checking, and it hides within 0.5 s of its reference
        // going inactive.
        Host.Run(0.2f);
        reference.SetActive(false);
        Assert.True(hide.gameObject.activeSelf);
        Host.Run(0.5f);
        Assert.False(hide.gameObject.activeSelf);

        var panel = new GameObject("Panel");
        panel.SetActive(false);
        var link = Inactive<LinkedUI>();
        link.linkedElement = panel;
        link.gameObject.SetActive(true);
        Assert.True(panel.activeSelf);
        // Disabling the LinkedUI component hides the panel it showed on enable.
        link.enabled = false;
        Assert.False(panel.activeSelf);
        var visibility = Make<VisibilityController>();
        visibility.ToggleVisibility();
        Assert.False(visibility.gameObject.activeSelf);
        var display = Make<DisplayHandler>();
        display.ToggleDisplay();
        // Two toggles restore the display.
        display.ToggleDisplay();
        Assert.True(display.gameObject.activeSelf);
    }

    [Fact]
    public void InputReactionsFollowTouchesMouseAndOrientation()
    {
        var touch = Inactive<TouchActions>();
        touch.invertOutput = true;
        // With invertOutput, the event reports True while nothing is touched.
        touch.atLeastOneTouchDetected.AddListener(b => got.Add("free " + b));
        touch.gameObject.SetActive(true);
        var shown = new GameObject("Shown");
        shown.SetActive(false);
        Make<EnableOnMouseDown>().elements.Add(shown);
        Input.mouseButtons[0] = true;
        // The mouse counts as a touch here, and the element shows after two frames with the button
        // held.
        Host.Frame();
        Host.Frame();
        Assert.True(shown.activeSelf);
        Input.mouseButtons[0] = false;
        Host.Frame();
        Assert.False(shown.activeSelf);
        Assert.Equal(new[] { "free True", "free False", "free True" }, got);

        got.Clear();
        Screen.orientation = ScreenOrientation.Portrait;
        Make<ScreenOrientationHandler>().deviceOrientations = new[]
        {
            new ScreenOrientationHandler.ScreenOrientationEvent { orientation = DeviceOrientation.LandscapeLeft, onOrientationDetected = Says("screen") }
        };
        Make<DeviceOrientationHandler>().deviceOrientations = new[]
        {
            new DeviceOrientationHandler.DeviceOrientationEvent
            {
                orientation = DeviceOrientation.LandscapeLeft, onOrientationDetected = Says("device"),
                linkedScreenOrientation = ScreenOrientation.LandscapeLeft
            }
        };
        // The device handler sets the screen to its linked orientation, and the screen handler,
        // which listens for LandscapeLeft, fires before the device one.
        Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
        Host.Frame();
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Equal(new[] { "screen", "device" }, got);

        var debug = Make<MeshRendererDebugger>("Window");
        debug.mRenderer = debug.gameObject.AddComponent<MeshRenderer>();
        debug.mRenderer.sharedMaterials = new[] { new Material { name = "Frame" } };
        int logs = 0;
        Application.LogCallback count = (m, s, t) => logs += m.StartsWith("Window > Frame") ? 1 : 0;
        Application.logMessageReceived += count;
        for (int i = 0; i < 3; i++) Input.touches.Add(new Touch());
        // With three touches held, the renderer's name and material are logged once, not every
        // frame.
        Host.Run(0.1f);
        Assert.Equal(1, logs);
        Input.touches.RemoveAt(0);
        Host.Frame();
        // Dropping to two touches and returning to three logs again.
        Input.touches.Add(new Touch());
        Host.Frame();
        Application.logMessageReceived -= count;
        Assert.Equal(2, logs);
    }
}
