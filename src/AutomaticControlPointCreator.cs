/*
 * On start, passes each configured screen point to a ControlPointCreator, taken from this object
 * if none is assigned, then repeats the first point to close the area.
 */
using UnityEngine;

public class AutomaticControlPointCreator : MonoBehaviour
{
    public ControlPointCreator cpc;
    public Vector2[] screenControlPoints;

	
	// Use this for initialization
	void Start ()
    {
        if (cpc == null)
        {
            cpc = GetComponent<ControlPointCreator>();
        }

        if (cpc == null)
        {
            return;
        }

        for (int i = 0; i < screenControlPoints.Length; ++i)
        {
            cpc.CreateAtScreenPoint(screenControlPoints[i]);
        }

        //close area
        if (screenControlPoints.Length > 0)
            cpc.CreateAtScreenPoint(screenControlPoints[0]);
    }
	
}
