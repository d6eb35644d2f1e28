/*
 * Raises atLeastOneTouchDetected only when "any touch or left mouse button held" changes,
 * optionally inverted. Enabling resets the state to false and reports it, so listeners start from
 * a known value.
 */
using Zalriria.StandardEvents;
using UnityEngine;

public class TouchActions : MonoBehaviour
{
    public bool invertOutput;
    public BoolEvent atLeastOneTouchDetected;

    private bool prevTouchValue;
    private bool touchValue;

    private void OnEnable()
    {
        prevTouchValue = false;
        atLeastOneTouchDetected.Invoke(invertOutput ? !prevTouchValue : prevTouchValue);
    }

    void Update()
    {
        touchValue = Input.touchCount > 0 || Input.GetMouseButton(0);

        if (touchValue != prevTouchValue)
        {
            atLeastOneTouchDetected.Invoke(invertOutput ? !touchValue : touchValue);
            prevTouchValue = touchValue;
        }
    }
}
