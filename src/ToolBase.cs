/*
 * Each frame, turns touch and wheel input into values that other code reads. One finger gives
 * displacement. Two fingers give the change in the vector between them, plus the mouse wheel, as
 * scrollValue. Both are scaled by inputFactor. SetScale applies a uniform scale to target and
 * forwards it, and SetStartingScale forwards the x component.
 */
using Zalriria.StandardEvents;
using UnityEngine;

public class ToolBase : MonoBehaviour {

	private Vector2 prevMousePosition;
	private Vector2 inputDisplacement;

	public float inputFactor;
	[HideInInspector]
	public Vector3 displacement;
	[HideInInspector]
	public Vector3 scrollValue;

	public Transform target;

    public FloatEvent onScaleInit;
    public Vector3Event onScale;

    private float scaleFactor;

	public void Update () {
		if (Input.touchCount == 1) {
            inputDisplacement = Input.GetTouch(0).deltaPosition;
        } else {
            inputDisplacement = Vector3.zero;
        }

		if (Input.touchCount == 2) {
            Vector2 gap = Input.GetTouch(0).position - Input.GetTouch(1).position;
            // Resetting when either finger begins makes that frame yield zero instead of a jump
            // from an old gap.
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                prevMousePosition = gap;
            scrollValue = gap - prevMousePosition;
            prevMousePosition = gap;
        } else {
            scrollValue = Vector3.zero;
        }

        displacement = inputFactor * inputDisplacement;

		scrollValue = inputFactor * (scrollValue + (Vector3)Input.mouseScrollDelta);
	}

    public void SetStartingScale(Vector3 scale)
    {
        onScaleInit.Invoke(scale.x);
    }

    public void SetScale(float scale)
    {
        target.transform.localScale = Vector3.one * scale;
        onScale.Invoke(Vector3.one * scale);
    }
}
