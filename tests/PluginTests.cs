/*
 * Each test wires the component under test to listeners, advances simulated time with Host.Run or
 * Host.Frame, and asserts on the events fired, the pictures registered or the console text caught
 * by Printed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using cakeslice;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>What goes through the plugins: camera and album, share sheet, rating prompt, log viewer, outlines.</summary>
public class PluginTests : SceneTest
{
    /// <summary>
    /// Swaps Console.Out for a StringWriter while action runs and restores it in finally, so a
    /// throwing action or a failing assert inside it cannot leave later output captured.
    /// </summary>
    static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void CameraAndAlbumPicturesAreRegisteredUnderTheActiveId()
    {
        NPBinding.MediaLibrary.cameraImagePath = Path.Combine(dataPath, "camera.jpg");
        NPBinding.MediaLibrary.albumImagePath = Path.Combine(dataPath, "album.jpg");
        // The widths 40 and 20 tell the two pictures apart in the final asserts.
        File.WriteAllBytes(NPBinding.MediaLibrary.cameraImagePath, new Texture2D(40, 30).EncodeToJPG());
        File.WriteAllBytes(NPBinding.MediaLibrary.albumImagePath, new Texture2D(20, 50).EncodeToJPG());
        var manager = Make<PictureManager>();
        var proxy = Make<PictureManagerProxy>();
        var camera = Make<DeviceCameraInterface>();
        var album = Make<DeviceAlbumInterface>();
        camera.onNewImage.AddListener(manager.ProxyRegister);
        album.onNewImage.AddListener(manager.ProxyRegister);

        proxy.SetNextPictureID("int");
        camera.TakeImageWithCamera();
        Host.Run(0.4f);
        // Nothing is registered 0.4 s after the request, so the further 0.2 s lets the camera
        // picture land under "int" before the ID changes to "ext".
        Assert.Empty(PictureManager.loadedPictures);
        Host.Run(0.2f);
        proxy.SetNextPictureID("ext");
        album.PickImageFromAlbum();
        Host.Run(0.6f);

        // Sorting the keys makes the check independent of registration order.
        Assert.Equal(new[] { "ext", "int" }, new SortedSet<string>(PictureManager.loadedPictures.Keys));
        Assert.Equal(20, PictureManager.loadedPictures["ext"].texture.width);
        Assert.Equal(40, PictureManager.loadedPictures["int"].texture.width);
    }

    [Fact]
    public void CancelOrAnUndecodableFileHandsControlBack()
    {
        string bad = Path.Combine(dataPath, "bad.jpg");
        File.WriteAllText(bad, "not an image");
        // The null camera path acts as a cancelled capture, and the album file cannot be decoded.
        NPBinding.MediaLibrary.cameraImagePath = null;
        NPBinding.MediaLibrary.albumImagePath = bad;
        var camera = Make<DeviceCameraInterface>();
        var album = Make<DeviceAlbumInterface>();
        var transfers = new List<bool>();
        camera.onControlTransfer.AddListener(transfers.Add);
        album.onControlTransfer.AddListener(transfers.Add);

        camera.TakeImageWithCamera();
        album.PickImageFromAlbum();
        Host.Run(0.6f);

        // Both requests first report true, then each cancel or decode failure reports false,
        // handing control back.
        Assert.Equal(new[] { true, true, false, false }, transfers);
    }

    [Fact]
    public void ShareSheetShowsTheMessageBetweenItsEvents()
    {
        var share = Make<DeviceShareInterface>();
        var steps = new List<string>();
        share.onTakingScreenshot.AddListener(() => steps.Add("screenshot"));
        share.onSharingStart.AddListener(() => steps.Add("start"));
        share.onSharingDone.AddListener(() => steps.Add("done"));

        string printed = Printed(() =>
        {
            share.ShareScreenShotUsingShareSheet();
            Host.Run(0.1f);
        });

        Assert.Equal(new[] { "screenshot", "start", "done" }, steps);
        Assert.Contains("\"share message\"", printed);
    }

    [Fact]
    public void RatingPromptAsksTheAppAndShowsItsMessage()
    {
        NPSettings.Utility.RateMyApp.Message = "Would you rate this app?";
        var rating = Make<RateMyAppAdvanced>();
        // Creating the component makes it the review prompt's delegate, and its own message
        // replaces the one configured above.
        Assert.Same(rating, NPBinding.Utility.RateMyApp.Delegate);

        string printed = Printed(() => Assert.True(NPBinding.Utility.RateMyApp.AskForReview()));

        Assert.Contains("My own localised message", printed);
    }

    [Fact]
    public void ReporterGuiShowsALoggedLine()
    {
        var reporter = Make<Reporter>();
        reporter.gameObject.AddComponent<ReporterGUI>();
        Debug.Log("seen by the reporter");

        // The line logged beforehand is expected in the GUI output of the next frame.
        string printed = Printed(() => Host.Frame());

        Assert.Contains("seen by the reporter", printed);
    }

    [Fact]
    public void OutlineIsHeldByEachCameraEffectWhileEnabled()
    {
        var effects = new[] { Make<Camera>("A").gameObject.AddComponent<OutlineEffect>(), Make<Camera>("B").gameObject.AddComponent<OutlineEffect>() };
        var outline = Make<MeshRenderer>().gameObject.AddComponent<Outline>();

        // An enabled outline is listed by every camera's effect, and disabling it removes it from
        // all of them.
        Assert.All(effects, e => Assert.Equal(new Behaviour[] { outline }, e.outlines));
        outline.enabled = false;
        Assert.All(effects, e => Assert.Empty(e.outlines));
    }
}
