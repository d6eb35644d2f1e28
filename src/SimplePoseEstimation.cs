/*
 * Places a target in front of the main camera with a pinhole estimate. The on-screen pixel length
 * between two Bezier curve points is compared with the canvas height and a known real size to get
 * a distance. The target is then put at that depth under the screen position of one curve point.
 * Estimate needs the first Bezier instance to have at least three curve points.
 */
using UnityEngine;

public class SimplePoseEstimation : MonoBehaviour
{
    public Transform target;
    public float size;
    public float pxWidth;
    public float pxHeight;

    public void SetSize(float pSize)
    {
        // Millimeters in, meters stored.
        size = pSize / 1000;
    }
    public void SetWidth(float objectWidth)
    {
        pxWidth = objectWidth;
    }
    public void SetHeight(float objectHeight)
    {
        pxHeight = objectHeight;
    }
    
    void Start()
    {
    }

    void Update()
    {

    }

    public void Estimate()
    {
        Debug.Log("Camera.main.fieldOfView: "+Camera.main.fieldOfView);
        // Camera.fieldOfView is the vertical angle in degrees; it is converted to radians for Tan.
        float vFOV = Camera.main.fieldOfView * Mathf.PI / 180; // Vertical FOV
        Canvas canvas = GetCanvas(gameObject);
        Debug.Log("vFOV: " + vFOV);

        Bezier.CleanUp();
        
        Debug.Log(Bezier.instances[0]);
        Debug.Log(Bezier.instances[0].curvePoints.Count);
        Debug.Log(Bezier.instances[0].curvePoints[1]);
        Debug.Log(Bezier.instances[0].curvePoints[1].point);

        // The screen distance between curve points 1 and 0 is the object's height in pixels; it
        // overwrites any value given to SetHeight.
        pxHeight = Vector3.Distance(Camera.main.WorldToScreenPoint(Bezier.instances[0].curvePoints[1].point.transform.position), Camera.main.WorldToScreenPoint(Bezier.instances[0].curvePoints[0].point.transform.position));

        Debug.Log("pxHeight: " + pxHeight);

        // Fraction of the canvas height the object covers. Dividing the real size by it gives the
        // height the whole view spans at the object's depth: 0.5 m covering a quarter gives 2 m.
        float ratio = pxHeight / canvas.pixelRect.height;
        Debug.Log(pxHeight+" / "+ canvas.pixelRect.height);
        float realSize = size / ratio;

        Debug.Log(ratio + " : " + realSize + " : " + vFOV + " : " + (2 * Mathf.Tan(vFOV / 2f)));

        // View height at distance d is 2·d·tan(vFOV/2), so d = realSize divided by that factor. A
        // view height of 2 m at a 60° FOV gives about 1.73 m.
        float distance = realSize / (2 * Mathf.Tan(vFOV / 2f));

        Debug.Log("dist: " + distance);

        // Midpoint of curve points 0 and 2; it is only logged.
        Vector3 pos = Bezier.instances[0].curvePoints[0].point.transform.position + (Bezier.instances[0].curvePoints[2].point.transform.position - Bezier.instances[0].curvePoints[0].point.transform.position) / 2;
        Debug.Log("pos: "+pos);

        Vector3 wPoint = Camera.main.WorldToScreenPoint(Bezier.instances[0].curvePoints[1].point.transform.position);
        // ScreenToWorldPoint reads z as distance from the camera, so the screen position of point
        // 1 is kept and only the depth is set.
        wPoint.z = distance;

        Debug.Log("wPoint: " + wPoint);

        target.position = Camera.main.ScreenToWorldPoint(wPoint);

        Debug.Log("target.position: " + target.position);

        // Rotation is fixed, not estimated.
        target.localRotation = Quaternion.Euler(90, 0, 0);
    }

    public Canvas GetCanvas(GameObject uiElement)
    {
        Canvas parentCanvas;
        var parentTransform = uiElement.transform;

        // Walks up from the element itself to the first ancestor holding a Canvas, returning null
        // if none is found.
        for (parentCanvas = null; parentCanvas == null && parentTransform != null; parentTransform = parentTransform.parent)
        {
            parentCanvas = parentTransform.GetComponent<Canvas>();
        }
        return parentCanvas;
    }
}
