using UnityEngine;

public class ControlPointCreator : MonoBehaviour
{
    public void CreateAtScreenPoint(Vector2 screenPoint) { throw new System.NotImplementedException("the corners issue"); }
}
