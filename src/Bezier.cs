using System.Collections.Generic;
using UnityEngine;

public class Bezier : MonoBehaviour
{
    [System.Serializable]
    public class CurvePoint
    {
        public GameObject point;
    }

    public static List<Bezier> instances = new List<Bezier>();
    public List<CurvePoint> curvePoints;

    public static void CleanUp() { throw new System.NotImplementedException("the corners issue"); }
    public static void DoUpdate(bool estimatePose) { throw new System.NotImplementedException("the corners issue"); }
}
