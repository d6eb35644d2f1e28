// Stand-in for the native plugin (VoxelBusters.NativePlugins) that the scripts call for the phone's camera,
// album, share sheet and rating prompt. There is no phone: pictures come from image files that the host
// names, the share sheet and the rating dialog are printed, and no app store is asked.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eImageSource { ALBUM, CAMERA, BOTH }
    public enum ePickImageFinishReason { SELECTED, CANCELLED, FAILED }
    public enum eShareOptions { UNDEFINED, MESSAGE, MAIL, FB, TWITTER, WHATSAPP }
    public enum eShareResult { CLOSED }

    public delegate void PickImageCompletion(ePickImageFinishReason reason, Texture2D image);
    public delegate void SharingCompletion(eShareResult result);

    public interface IRateMyAppDelegate
    {
        bool CanShowRateMyAppDialog();
        void OnBeforeShowingRateMyAppDialog();
    }

    public static class NPBinding
    {
        public static readonly MediaLibrary MediaLibrary = new MediaLibrary();
        public static readonly Sharing Sharing = new Sharing();
        public static readonly NativeUI UI = new NativeUI();
        public static readonly NativeUtility Utility = new NativeUtility();
    }

    public class MediaLibrary
    {
        /// <summary>The image files that stand for what the camera takes and what the album gives; none set is a cancel.</summary>
        public string cameraImagePath, albumImagePath;

        public void SetAllowsImageEditing(bool allowed) { }

        public void PickImage(eImageSource source, float scaleFactor, PickImageCompletion onCompletion)
        {
            string path = source == eImageSource.CAMERA ? cameraImagePath : albumImagePath;
            if (string.IsNullOrEmpty(path))
            {
                onCompletion(ePickImageFinishReason.CANCELLED, null);
                return;
            }
            var image = new Texture2D(2, 2) { name = System.IO.Path.GetFileNameWithoutExtension(path) };
            if (System.IO.File.Exists(path) && image.LoadImage(System.IO.File.ReadAllBytes(path)))
                onCompletion(ePickImageFinishReason.SELECTED, image);
            else
                onCompletion(ePickImageFinishReason.FAILED, null);
        }
    }

    public class ShareSheet : Internal.ShareImageUtility
    {
        public string Text;
        public eShareOptions[] ExcludedShareOptions = new eShareOptions[0];
    }

    public class Sharing
    {
        /// <summary>Prints what the sheet shows; the user closes it.</summary>
        public void ShowView(ShareSheet sheet, SharingCompletion onCompletion)
        {
            Console.WriteLine("Share sheet: \"" + sheet.Text + "\", excluding [" + string.Join(", ", sheet.ExcludedShareOptions) + "]"
                + (sheet.Image == null ? "" : ", screenshot " + sheet.Image.width + "x" + sheet.Image.height)
                + " at " + NPBinding.UI.popoverPoint);
            onCompletion(eShareResult.CLOSED);
        }
    }

    public class NativeUI
    {
        public Vector2 popoverPoint;

        public void SetPopoverPointAtLastTouchPosition()
        {
            if (Input.touchCount > 0) popoverPoint = Input.GetTouch(Input.touchCount - 1).position;
        }
    }

    public class NativeUtility
    {
        public readonly RateMyApp RateMyApp = new RateMyApp();
    }

    public class RateMyApp
    {
        public IRateMyAppDelegate Delegate;

        /// <summary>The host's call at the moment the plugin would prompt: the delegate may refuse, else the dialog is printed.</summary>
        public bool AskForReview()
        {
            if (Delegate != null && !Delegate.CanShowRateMyAppDialog()) return false;
            Delegate?.OnBeforeShowingRateMyAppDialog();
            Console.WriteLine("Rate this app: " + NPSettings.Utility.RateMyApp.Message);
            return true;
        }
    }

    public static class NPSettings
    {
        public static readonly UtilitySettings Utility = new UtilitySettings();

        public class UtilitySettings
        {
            public readonly RateMyAppSettings RateMyApp = new RateMyAppSettings();
        }

        public class RateMyAppSettings
        {
            public string Message = "Would you rate this app?";
        }
    }

    // Types that the demo components only declare fields of.
    public class AddressBookContact { }
    public enum eLeaderboardTimeScope { TODAY, WEEK, ALL_TIME }
    public class Leaderboard { }
    [Flags] public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }
}

namespace VoxelBusters.NativePlugins.Internal
{
    public class ShareImageUtility
    {
        public Texture2D Image;

        /// <summary>Attaches a capture of the screen.</summary>
        public void AttachScreenShot() { Image = ScreenCapture.CaptureScreenshotAsTexture(); }
    }
}

namespace VoxelBusters.NativePlugins.Demo
{
    public class NPDisabledFeatureDemo : MonoBehaviour { }
}

namespace VoxelBusters.Utility
{
    public class GUIScrollView { }

    public class EnumMaskFieldAttribute : PropertyAttribute
    {
        public EnumMaskFieldAttribute(Type enumType) { }
    }
}
