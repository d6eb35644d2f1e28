using UnityEngine;

public class DeviceOrientationHandler : MonoBehaviour
{
	public DeviceOrientationEvent[] deviceOrientations;

	// Functional methods

	private void Update () 
	{
		// Runs every frame, so a matching entry fires its event on every frame the device stays in
		// that orientation. With several matches, the last one sets Screen.orientation.
		for (int _tempInt = 0; _tempInt < deviceOrientations.Length; _tempInt++)
		{
			if (Input.deviceOrientation == deviceOrientations[_tempInt].orientation)
			{
				deviceOrientations[_tempInt].onOrientationDetected.Invoke();
				Screen.orientation = deviceOrientations[_tempInt].linkedScreenOrientation;
			}
		}
	}
	

    // Internal Class
    [System.Serializable]
	public class DeviceOrientationEvent
	{
		// Variables
		public DeviceOrientation orientation;
		public Zalriria.StandardEvents.BasicEvent onOrientationDetected;
		public ScreenOrientation linkedScreenOrientation;
	}
}
