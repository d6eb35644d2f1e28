using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    public class Utility : MonoBehaviour
    {
        // Functional methods

        // Use only for Share Sheet Option
    	private void Start () 
    	{
            #if !((UNITY_IOS || UNITY_ANDROID) && UNITY_SHARING_USE_BUILT_IN_IMPLEMENTATION)
                // Capture screen and save it to persistance path
                ScreenCapture.CaptureScreenshot("Screenshot.png");
            #endif
    	}
        
        public static string GetScreenshotPath ()
        {   
            var    _path      = System.IO.Path.Combine(Application.persistentDataPath, "Screenshot.png");

            return _path;
        }
    }
}
