/*
 * Each frame, every configured entry matching the device's physical orientation fires its event
 * and sets the screen to its linked orientation.
 */
using UnityEngine;

public class DeviceOrientationHandler : MonoBehaviour
{
	public DeviceOrientationEvent[] deviceOrientations;

	// Functional methods

	private void Update () 
	{
		for (int i = 0; i < deviceOrientations.Length; i++)
		{
			if (Input.deviceOrientation == deviceOrientations[i].orientation)
			{
				deviceOrientations[i].onOrientationDetected.Invoke();
				// Repeats every frame while matched; with several matches, the last one's
				// orientation stands.
				Screen.orientation = deviceOrientations[i].linkedScreenOrientation;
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
