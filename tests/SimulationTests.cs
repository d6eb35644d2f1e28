/*
 * Builds a roller shutter and a venetian blind from box meshes under one master, feeds a width and
 * height in millimetres to SimulationHandler, and checks the resulting scales, positions, slat
 * counts and colour registrations in metres. Build must run first in each product test because it
 * sets the vr and bso fields that are read afterwards. Further tests place a ColorHandler menu
 * over a registered part and check ElementProperties anchors, zone offsets and per-frame
 * placement.
 */
using System.Linq;
using Configuration;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The products sized from their parts' meshes (SizeTools), their colours, and dependent parts.</summary>
public class SimulationTests : SceneTest
{
    SimuVoletRoulant vr;
    SimuVoletBSO bso;

    /// <summary>
    /// The mesh's only vertices are min and max, so the part's extent is exactly that box.
    /// </summary>
    static GameObject Part(string name, Transform parent, Vector3 min, Vector3 max)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<MeshFilter>().mesh.vertices = new[] { min, max };
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual); }

    /// <summary>
    /// The template itself, named lames, lacks the lame_ prefix, so only the generated slats are
    /// counted.
    /// </summary>
    static Transform[] Slats(GameObject template) { return template.transform.parent.Cast<Transform>().Where(t => t.name.StartsWith("lame_")).ToArray(); }

    /// <summary>Both products as the prefab holds them, under one master (meters, z down from the box).</summary>
    SimulationHandler Build(bool roller)
    {
        var master = new GameObject("master");
        master.SetActive(false);
        vr = Make<SimuVoletRoulant>("vr", master.transform);
        vr.gameObject.SetActive(roller);
        Transform t = vr.transform;
        var a = vr.assembly;
        a.caissons = new[] { Part("caisson", t, new Vector3(0, -0.1f, 0), new Vector3(1, 0.1f, 0.2f)) };
        // A child cap offset 0.1 in z and 0.15 deep takes the box to z 0.25, the depth that the
        // roller's rail and slat figures subtract.
        Part("cap", a.caissons[0].transform, Vector3.zero, new Vector3(0.02f, 0.1f, 0.15f)).transform.localPosition = new Vector3(0, 0, 0.1f); // box depth 0.25
        a.coulisseG = Part("coulisseG", t, new Vector3(0, 0, -1), new Vector3(0.05f, 0.06f, 0));
        a.coulisseD = Part("coulisseD", t, new Vector3(-0.04f, 0, -1), new Vector3(0, 0.06f, 0));
        a.stores = new[] { Part("screen", t, Vector3.zero, new Vector3(1, 0.01f, 1)), Part("blind", t, Vector3.zero, new Vector3(1, 0.01f, 1)) };
        a.storeFin = Part("storeFin", t, new Vector3(0, 0, -0.03f), new Vector3(1, 0.03f, 0));
        a.storeMaterials = new[] { new Material() };
        // Its 0.045 depth is the roller slat pitch, and the bar below adds 0.06.
        a.lames = Part("lames", t, new Vector3(0, 0, -0.045f), new Vector3(1, 0.01f, 0));
        a.lameFin = Part("lameFin", t, new Vector3(0, 0, -0.06f), new Vector3(1, 0.02f, 0));

        bso = Make<SimuVoletBSO>("bso", master.transform);
        bso.gameObject.SetActive(!roller);
        t = bso.transform;
        var b = bso.assembly;
        b.caissons = new[] { Part("caissonBSO", t, new Vector3(0, -0.1f, 0), new Vector3(1, 0.1f, 0.2f)) };
        b.coulisseG = Part("railG", t, new Vector3(-0.02f, 0, -1), new Vector3(0.03f, 0.05f, 0));
        b.coulisseD = Part("railD", t, new Vector3(-0.03f, 0, -1), new Vector3(0.01f, 0.05f, 0));
        // 0.08 in y less lamesOverlap 0.01 gives the blind's 0.07 slat pitch.
        b.lames = Part("lames", t, new Vector3(0, -0.04f, -0.005f), new Vector3(1, 0.04f, 0.005f));
        Part("venitien_lame_accros_L", b.lames.transform, Vector3.zero, new Vector3(0.01f, 0.03f, 0.01f));
        b.lamesOverlap = 0.01f;
        b.lamesSideSpace = 0.01f;
        b.lameFin = Part("lameFin", t, new Vector3(0, -0.02f, -0.05f), new Vector3(1, 0.02f, 0.01f));
        b.filBackG = Part("filBackG", t, Vector3.zero, new Vector3(0.002f, 0.002f, 1));
        b.tigeG = Part("tigeG", t, Vector3.zero, new Vector3(0.01f, 0.01f, 1));
        b.tigeD = Part("tigeD", t, Vector3.zero, new Vector3(0.01f, 0.01f, 1));

        var handler = Make<SimulationHandler>();
        handler.simuVR = vr;
        handler.simuVBSO = bso;
        handler.simulationMaster = vr.simulationMaster = bso.simulationMaster = master;
        // These are millimetres; the assertions read them as 1.4 and 2.
        handler.SetWidth(1400);
        handler.SetHeight(2000);
        handler.ShowProductSimulation(true);
        return handler;
    }

    [Fact]
    public void RollerShutterSizesItsPartsCountsSlatsOpensAndRegistersForColouring()
    {
        var handler = Build(true);
        var a = vr.assembly;
        Assert.Equal(38, Slats(a.lames).Length); // (2 - 0.25 - 0.06) / 0.045 = 37.6
        Near(new Vector3(1.4f, 1, 1), a.caissons[0].transform.localScale);
        // 1.75 = height 2 less box depth 0.25, over a 1 m rail mesh.
        Near(new Vector3(1, 1, 1.75f), a.coulisseG.transform.localScale);
        Near(new Vector3(1.4f, 0, 2), a.coulisseD.transform.localPosition);
        Near(new Vector3(0.05f, 0, 0.25f), a.stores[1].transform.localPosition);
        // 1.31 = 1.4 less both rail widths, 0.05 and 0.04.
        Near(new Vector3(1.31f, 1, 1.735f), a.stores[1].transform.localScale);
        Near(new Vector3(0.05f, 0, 2), a.lameFin.transform.localPosition);

        handler.SetHeight(1000);
        handler.UpdateProductDisplay();
        Transform[] slats = Slats(a.lames);
        Assert.Equal(16, slats.Length); // (1 - 0.25 - 0.06) / 0.045 = 15.3
        // Slats stack up from the bottom bar: slat 5 is 5 pitches above z 1 - 0.06, and x 0.025 is
        // midway across the left rail.
        Near(new Vector3(0.025f, 0, 1 - 0.06f - 5 * 0.045f), slats[5].localPosition);
        // 1.355 = 1.4 - 0.025 - 0.02, which runs from the middle of one rail to the middle of the
        // other.
        Near(new Vector3(1.355f, 1, 1), slats[5].localScale);
        Assert.Same(slats[12].gameObject, ColorHandler.linkedObjects.GetByID("tablier")[0]);
        Assert.Same(a.caissons[0], ColorHandler.linkedObjects.GetByID("caissonR")[0]);
        Assert.Same(a.stores[1], ColorHandler.linkedObjects.GetByID("store")[0]);
        Assert.Same(a.stores[0], ColorHandler.linkedObjects.GetByID("moustiquaire")[0]);

        // State false hides every slat and lifts the bottom bar to just under the box.
        handler.SetStoreState(false);
        Assert.All(slats, s => Assert.False(s.gameObject.activeSelf));
        Near(new Vector3(0.05f, 0, 0.25f), a.lameFin.transform.localPosition);
    }

    [Fact]
    public void VenetianBlindAlignsRailsAndSlatsHangsCordsTiltsSlatsAndRegisters()
    {
        var handler = Build(false);
        var b = bso.assembly;
        Assert.Equal(25, Slats(b.lames).Length); // (2 - 0.2 - 0.06) / 0.07 = 24.9
        // The rail mesh starts at x -0.02, so x 0.02 puts its outer edge at 0.
        Near(new Vector3(0.02f, -0.1f, 2), b.coulisseG.transform.localPosition);
        Near(new Vector3(1.39f, -0.1f, 2), b.coulisseD.transform.localPosition);
        // x 0.05 is the left rail's full width, and z 1.99 puts the bar's max z of 0.01 on the
        // floor.
        Near(new Vector3(0.05f, -0.1f, 1.99f), b.lameFin.transform.localPosition);

        handler.SetHeight(1000);
        handler.UpdateProductDisplay();
        Transform[] slats = Slats(b.lames);
        Assert.Equal(11, slats.Length); // (1 - 0.2 - 0.06) / 0.07 = 10.6
        // x 0.06 = rail 0.05 plus lamesSideSpace 0.01; the centred slat mesh sits half a pitch
        // into its slot, hence 3.5 pitches.
        Near(new Vector3(0.06f, -0.1f, 1 - 0.06f - 3.5f * 0.07f), slats[3].localPosition);
        // 0.09 is both rails, 0.05 + 0.04, and 0.02 is the side space on each side.
        Near(new Vector3(1.4f - 0.09f - 0.02f, 1, 1), slats[3].localScale);
        Near(slats[10].Find("venitien_lame_accros_L").TransformPoint(new Vector3(0, 0.027f, 0)), b.filBackG.transform.position);
        Near(new Vector3(1.4f * 0.85f, -0.1f, 0.2f), b.tigeD.transform.localPosition);
        Assert.Same(slats[8].gameObject, ColorHandler.linkedObjects.GetByID("venitien")[0]);
        Assert.Same(b.caissons[0], ColorHandler.linkedObjects.GetByID("caissonBSO")[0]);

        handler.SetStoreState(false);
        // Tilt is checked on the first and last slat: 100° about x for state false and 149° for
        // true.
        Assert.Equal(Quaternion.Euler(100, 0, 180), slats[0].localRotation);
        handler.SetStoreState(true);
        Assert.Equal(Quaternion.Euler(149, 0, 180), slats[10].localRotation);

        handler.SetHeight(350);
        handler.UpdateProductDisplay();
        Assert.Equal(2, Slats(b.lames).Length); // (0.35 - 0.2 - 0.06) / 0.07 = 1.3
        // The registration follows the rebuilt slats rather than keeping a removed one.
        Assert.Same(Slats(b.lames)[1].gameObject, ColorHandler.linkedObjects.GetByID("venitien")[0]);
    }

    /// <summary>
    /// Swatches are read in child order, so oak is colour 0 and grey is colour 1; the menu is a
    /// separate RectTransform on the canvas.
    /// </summary>
    ColorHandler Swatches(string id, Transform canvas, Material material)
    {
        var handler = new GameObject(id);
        handler.transform.SetParent(canvas, false);
        var background = new GameObject("Background");
        background.transform.SetParent(handler.transform, false);
        foreach (string name in new[] { "oak", "grey" })
            Make<Image>(name, background.transform).sprite = Sprite.Create(new Texture2D(2, 2) { name = name }, new Rect(0, 0, 2, 2), Vector2.zero);
        var colors = handler.AddComponent<ColorHandler>();
        colors.elementID = id;
        colors.linkedMaterials = new[] { material };
        colors.selectionUI = new GameObject("ui", typeof(RectTransform));
        colors.selectionUI.transform.SetParent(canvas, false);
        return colors;
    }

    [Fact]
    public void ColourChoiceTexturesTheMaterialsAndShowsItsMenuBesideTheRegisteredPart()
    {
        Make<Camera>().transform.localPosition = new Vector3(0, 0, -5);
        var canvas = Make<Canvas>();
        // Scale factor 2 halves pixel positions in canvas units, hence the division by 2 below.
        canvas.scaleFactor = 2;
        var material = new Material();
        ColorHandler box = Swatches("caissonR", canvas.transform, material), slats = Swatches("venitien", canvas.transform, new Material());
        string named = null;
        box.onNewColor.AddListener(n => named = n);
        Host.Frame();
        Assert.Equal("oak", material.GetTexture("_DetailAlbedoMap").name);
        box.SetColorID(1f);
        Assert.Equal("grey", material.GetTexture("_DetailAlbedoMap").name);
        Assert.Equal("grey", named);

        Build(true);
        Transform caisson = vr.assembly.caissons[0].transform;
        // The menu is expected at the screen point of the caisson's local (-0.5, -0.1, -0.125), in
        // canvas units.
        Vector2 beside = Camera.main.WorldToScreenPoint(caisson.TransformPoint(new Vector3(-0.5f, -0.1f, -0.125f))) / 2;
        Assert.True(box.selectionUI.activeSelf);
        Assert.True((beside - box.selectionUI.GetComponent<RectTransform>().anchoredPosition).magnitude < 0.01f);
        Assert.False(slats.selectionUI.activeSelf);

        // The registered box hidden with its product: the menu hides too.
        vr.gameObject.SetActive(false);
        // The menu hides once registrations are re-evaluated after its product goes inactive.
        ColorHandler.UpdateRegistered();
        Assert.False(box.selectionUI.activeSelf);
    }

    [Fact]
    public void DependentPartsSitAtTheirAnchorsAndZoneOffsetsAddReplaceAndRemove()
    {
        var top = new GameObject("top");
        top.transform.localScale = new Vector3(2, 2, 2);
        // Under top's scale 2 and its own (1, 3, 1), the unit-tall mesh stands 6 high in the
        // world.
        var parent = Part("parent", top.transform, new Vector3(-0.5f, 0, -0.5f), new Vector3(0.5f, 1, 0.5f));
        parent.transform.localPosition = new Vector3(1, 0, 0);
        parent.transform.localRotation = Quaternion.Euler(0, 90, 0);
        parent.transform.localScale = new Vector3(1, 3, 1);
        var dependent = new GameObject("handle");
        // Offsets are in world units: 0.2 in y becomes 0.2 / 6 locally, and 0.4 in z becomes 0.2
        // over the world scale of 2 on that axis.
        parent.AddComponent<ElementProperties>().dependencies.Add(new ElementProperties.Dependency(dependent, true, new Vector3(0.5f, 1, -1), new Vector3(0, 0.2f, 0.4f)));

        ElementProperties.UpdateHierarchyDependencies(top);
        Assert.Same(parent.transform, dependent.transform.parent);
        // World bounds (-1, 0, -1)..(1, 6, 1): x centre, y top plus 0.2, z unanchored 0.4, back in local units.
        Near(new Vector3(0, 6.2f / 6, 0.2f), dependent.transform.localPosition);
        Near(parent.transform.TransformPoint(new Vector3(0, 6.2f / 6, 0.2f)), dependent.transform.position);

        // The dependent had no ElementProperties, and these calls add one.
        ElementProperties.SetZoneOffsetData(dependent, 3, Vector3.right);
        // Calling zone 3 again replaces its offset, and a zero offset for the absent zone 4 adds
        // nothing.
        ElementProperties.SetZoneOffsetData(dependent, 3, Vector3.up);
        ElementProperties.SetZoneOffsetData(dependent, 4, Vector3.zero);
        var zones = dependent.GetComponent<ElementProperties>().zoneOffsetData;
        Assert.Single(zones);
        Assert.Equal(Vector3.up, zones[0].offset);
        // A zero offset for an existing zone removes it in place, so zones, being the same list,
        // ends empty.
        ElementProperties.SetZoneOffsetData(dependent, 3, Vector3.zero);
        Assert.Empty(zones);
    }

    [Fact]
    public void DependentsStayPutFrameAfterFrameAndALockedOneKeepsItsRealSize()
    {
        var box = Part("box", null, Vector3.zero, new Vector3(1, 0.2f, 0.2f));
        box.transform.localScale = new Vector3(1.4f, 1, 1);
        GameObject cap = Part("cap", null, Vector3.zero, new Vector3(0.02f, 0.3f, 0.2f)), top = Part("top", null, Vector3.zero, new Vector3(0.1f, 0.1f, 0.1f));
        GameObject locked = Part("lockedCap", null, new Vector3(-0.02f, 0, 0), new Vector3(0, 0.2f, 0.2f));
        var properties = box.AddComponent<ElementProperties>();
        // The right face at 1.4 plus the 0.01 offset gives x 1.41, and y and z anchor at half of
        // 0.2.
        properties.dependencies.Add(new ElementProperties.Dependency(cap, true, new Vector3(1, 0.5f, 0.5f), new Vector3(0.01f, 0, 0)));
        // Anchor z 0 puts the top at the box's min z, and x 0.7 is half of 1.4.
        properties.dependencies.Add(new ElementProperties.Dependency(top, true, new Vector3(0.5f, 1, 0), Vector3.zero));
        properties.dependencies.Add(new ElementProperties.Dependency(locked, true, new Vector3(0, 0.5f, 0.5f), Vector3.zero) { lockScaleToRealSize = true });

        // Positions are checked after thirty frames, so repeated updates must not drift the parts.
        for (int frame = 0; frame < 30; frame++) Host.Frame();
        Near(new Vector3(1.41f, 0.1f, 0.1f), cap.transform.position);
        Near(new Vector3(0.7f, 0.2f, 0), top.transform.position);
        Near(Vector3.one, locked.transform.lossyScale); // its mesh's real size in the world

        // Doubling the width moves the cap to 2.8 + 0.01, while the locked part's world scale
        // stays at one.
        box.transform.localScale = new Vector3(2.8f, 1, 1);
        for (int frame = 0; frame < 30; frame++) Host.Frame();
        Near(new Vector3(2.81f, 0.1f, 0.1f), cap.transform.position);
        Near(Vector3.one, locked.transform.lossyScale);
    }
}
