/*
 * Each frame compares the device orientation with a configured list and invokes the event of every
 * entry that matches.
 */
using UnityEngine;
using Zalriria.StandardEvents;

public class ScreenOrientationHandler : MonoBehaviour
{
    [System.Serializable]
    public class ScreenOrientationEvent
    {
        public DeviceOrientation orientation;
        public BasicEvent onOrientationDetected;
    }

    public ScreenOrientationEvent[] deviceOrientations;

    void Update()
    {
        for (int i = 0; i < deviceOrientations.Length; i++)
        {
            // The event fires every frame while the orientation holds, not only when it changes,
            // and duplicate entries each fire.
            if (Input.deviceOrientation == deviceOrientations[i].orientation)
            {
                deviceOrientations[i].onOrientationDetected.Invoke();
            }
        }
    }
}
