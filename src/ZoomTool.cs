/*
 * Moves a target along the main camera's view ray while keeping its screen position. Initialize
 * must run first: it stores the target's local z as a base depth, then announces a range of minus
 * to plus zoomSize and a zoom of zero.
 */
using Zalriria.StandardEvents;
using UnityEngine;

public class ZoomTool : MonoBehaviour
{
    public GameObject target;

    public float zoomSize;
    private float zoomFactor;
    private float zoomBase;
    private Vector3 tempVec;
    
    public FloatEvent onZoomChange;
    public FloatEvent onSetZoomMax;
    public FloatEvent onSetZoomMin;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void Initialize()
    {
        zoomBase = target.transform.localPosition.z;
        onSetZoomMin.Invoke(-zoomSize);
        onSetZoomMax.Invoke(zoomSize);
        onZoomChange.Invoke(0);
    }

    public void SetZoom(float pZoom)
    {
        zoomFactor = pZoom;
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(target.transform.position);
        // The screen depth becomes base plus offset. For example, a base of 10 and pZoom -2 place
        // the target 8 units in front of the camera.
        screenPoint.z = zoomFactor + zoomBase;
        target.transform.position = Camera.main.ScreenToWorldPoint(screenPoint);
    }

    public void PopZoom()
    {
        // Re-sends the last stored zoom without moving the target.
        onZoomChange.Invoke(zoomFactor);
    }

    
}
