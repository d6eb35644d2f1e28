using UnityEngine;

/// <summary>
/// Turns screen points into control points on the world plane y = 0, gathered in areas (Bezier) under this object.
/// </summary>
public class ControlPointCreator : MonoBehaviour
{
    // Screen distance, in pixels, within which a point falls on the area's first point.
    const float closeDistance = 20f;

    Bezier openArea;

    public void CreateAtScreenPoint(Vector2 screenPoint)
    {
        Camera cam = Camera.main;
        Vector3 near = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1));
        Vector3 far = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 2));
        Vector3 position = near + (far - near) * (-near.y / (far.y - near.y));

        if (openArea == null)
        {
            GameObject area = new GameObject("Area");
            area.transform.SetParent(transform, false);
            area.transform.SetAsFirstSibling();

            GameObject surface = new GameObject("Surface");
            surface.transform.SetParent(area.transform, false);
            surface.AddComponent<MeshFilter>();
            surface.AddComponent<MeshRenderer>();
            surface.AddComponent<cakeslice.Outline>();

            openArea = area.AddComponent<Bezier>();
        }
        else if (((Vector2)cam.WorldToScreenPoint(openArea.curvePoints[0].point.transform.position) - screenPoint).magnitude < closeDistance)
        {
            openArea = null;
            Bezier.DoUpdate(true);
            return;
        }

        GameObject controlPoint = new GameObject("ControlPoint " + openArea.curvePoints.Count);
        controlPoint.transform.SetParent(openArea.transform, false);
        controlPoint.transform.position = position;
        openArea.curvePoints.Add(new Bezier.CurvePoint { point = controlPoint });
        Bezier.DoUpdate(false);
    }
}
