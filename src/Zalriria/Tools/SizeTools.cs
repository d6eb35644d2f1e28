using UnityEngine;
using Zalriria.Enums;

namespace Zalriria.Tools
{
    public static class SizeTools
    {
        public static Vector3 GetSize(this GameObject obj, bool includeChildren = false) { throw new System.NotImplementedException("the SizeTools issue"); }
        public static float GetExtentFromPivot(GameObject obj, Alignment side) { throw new System.NotImplementedException("the SizeTools issue"); }
        public static Bounds GetLocalSceneBounds(GameObject obj, bool includeChildren) { throw new System.NotImplementedException("the SizeTools issue"); }
        public static Vector3 GetHierarchyScale(GameObject obj) { throw new System.NotImplementedException("the SizeTools issue"); }
        public static void SetSize(GameObject obj, Vector3 size) { throw new System.NotImplementedException("the SizeTools issue"); }
    }
}
