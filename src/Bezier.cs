using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An area marked by control points: its first child is the surface, its curve points are the corners.
/// </summary>
public class Bezier : MonoBehaviour
{
    [System.Serializable]
    public class CurvePoint
    {
        public GameObject point;
    }

    public static List<Bezier> instances = new List<Bezier>();
    public List<CurvePoint> curvePoints;

    void Awake()
    {
        instances.Add(this);
    }

    public static void CleanUp()
    {
        instances.RemoveAll(b => b == null);
    }

    /// <summary>
    /// Rebuilds every area's surface; with estimatePose, an area of four points also hands their (x, z) to pose estimation.
    /// </summary>
    public static void DoUpdate(bool estimatePose)
    {
        CleanUp();

        foreach (Bezier bezier in instances.ToArray())
        {
            bezier.UpdateSurface();

            if (estimatePose && bezier.curvePoints.Count == 4)
            {
                Vector2[] points = new Vector2[4];
                for (int i = 0; i < 4; i++)
                {
                    Vector3 p = bezier.curvePoints[i].point.transform.position;
                    points[i] = new Vector2(p.x, p.z);
                }
                PoseEstimation.EstimatePoseFor(points);
            }
        }
    }

    void UpdateSurface()
    {
        Transform surface = transform.GetChild(0);
        Vector3[] vertices = new Vector3[curvePoints.Count];
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = surface.InverseTransformPoint(curvePoints[i].point.transform.position);
        }

        // A fan from the first point, closed by the last edge back to it.
        int[] triangles = new int[vertices.Length > 2 ? (vertices.Length - 2) * 3 : 0];
        for (int i = 0; i < vertices.Length - 2; i++)
        {
            triangles[i * 3] = 0;
            triangles[i * 3 + 1] = i + 1;
            triangles[i * 3 + 2] = i + 2;
        }

        Mesh mesh = surface.GetComponent<MeshFilter>().mesh;
        mesh.vertices = vertices;
        mesh.triangles = triangles;
    }
}
