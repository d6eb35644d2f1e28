using Configuration;
using UnityEngine;
using Zalriria.Enums;

namespace Zalriria.Tools
{
    public static class SizeTools
    {
        //*Contain tools to measure objects by their meshes and size them
        #region Public methods

        /// <summary>
        /// Size of the mesh bounds along obj's own axes, times obj.localScale: the size obj takes in
        /// its parent's space. With includeChildren, the children's meshes count too. Zero with no mesh.
        /// A dependent that its parent locks to its real size measures as it stands locked: the scale
        /// that makes its mesh its real size in the world, whatever its parents' scale.
        /// </summary>
        public static Vector3 GetSize(this GameObject obj, bool includeChildren = false)
        {
            Vector3 scale = obj.transform.localScale;
            if (IsLockedToRealSize(obj))
            {
                Vector3 hierarchyScale = GetHierarchyScale(obj);
                scale = new Vector3(1 / hierarchyScale.x, 1 / hierarchyScale.y, 1 / hierarchyScale.z);
            }
            return Vector3.Scale(GetLocalBounds(obj, includeChildren).size, scale);
        }

        /// <summary>
        /// Distance from obj's pivot to the named face, in the units of GetSize (the centre's
        /// coordinate for a centre, the size for a size, 0 on the spot).
        /// </summary>
        public static float GetExtentFromPivot(GameObject obj, Alignment side)
        {
            Bounds bounds = GetLocalBounds(obj, false);
            Vector3 min = Vector3.Scale(bounds.min, obj.transform.localScale);
            Vector3 max = Vector3.Scale(bounds.max, obj.transform.localScale);

            switch (side)
            {
                case Alignment.xLeft: return -min.x;
                case Alignment.xCenter: return (min.x + max.x) / 2;
                case Alignment.xRight: return max.x;
                case Alignment.yTop: return max.y;
                case Alignment.yMiddle: return (min.y + max.y) / 2;
                case Alignment.yBottom: return -min.y;
                case Alignment.zFront: return -min.z;
                case Alignment.zBack: return max.z;
                case Alignment.zMiddle: return (min.z + max.z) / 2;
                case Alignment.xSize: return max.x - min.x;
                case Alignment.ySize: return max.y - min.y;
                case Alignment.zSize: return max.z - min.z;
                default: return 0;
            }
        }

        /// <summary>
        /// Mesh bounds along obj's own axes, relative to its pivot, at world scale (lossyScale).
        /// </summary>
        public static Bounds GetLocalSceneBounds(GameObject obj, bool includeChildren)
        {
            Bounds bounds = GetLocalBounds(obj, includeChildren);
            return new Bounds(Vector3.Scale(bounds.center, obj.transform.lossyScale), Vector3.Scale(bounds.size, obj.transform.lossyScale));
        }

        /// <summary>
        /// Scale applied by obj's parents: lossyScale divided by localScale per axis.
        /// </summary>
        public static Vector3 GetHierarchyScale(GameObject obj)
        {
            Vector3 lossy = obj.transform.lossyScale;
            Vector3 local = obj.transform.localScale;
            return new Vector3(lossy.x / local.x, lossy.y / local.y, lossy.z / local.z);
        }

        /// <summary>
        /// Sets the localScale that makes the mesh's size times localScale equal size. An axis where
        /// the mesh has no extent keeps its scale.
        /// </summary>
        public static void SetSize(GameObject obj, Vector3 size)
        {
            Vector3 meshSize = GetLocalBounds(obj, false).size;
            Vector3 scale = obj.transform.localScale;
            obj.transform.localScale = new Vector3(
                meshSize.x != 0 ? size.x / meshSize.x : scale.x,
                meshSize.y != 0 ? size.y / meshSize.y : scale.y,
                meshSize.z != 0 ? size.z / meshSize.z : scale.z);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Mesh bounds in obj's mesh space; children's mesh bounds are brought in corner by corner.
        /// The dependents that obj's ElementProperties places are left out: they are placed from
        /// this measure and must not move it.
        /// </summary>
        static Bounds GetLocalBounds(GameObject obj, bool includeChildren)
        {
            MeshFilter[] filters = includeChildren ? obj.GetComponentsInChildren<MeshFilter>(true) : new MeshFilter[] { obj.GetComponent<MeshFilter>() };
            Bounds bounds = new Bounds();
            bool found = false;
            ElementProperties properties = obj.GetComponent<ElementProperties>();

            foreach (MeshFilter filter in filters)
            {
                if (filter == null || filter.sharedMesh == null || InDependent(properties, obj, filter.transform))
                    continue;

                Bounds meshBounds = filter.sharedMesh.bounds;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? meshBounds.min.x : meshBounds.max.x, (i & 2) == 0 ? meshBounds.min.y : meshBounds.max.y, (i & 4) == 0 ? meshBounds.min.z : meshBounds.max.z);
                    if (filter.gameObject != obj)
                        corner = obj.transform.InverseTransformPoint(filter.transform.TransformPoint(corner));

                    if (found)
                        bounds.Encapsulate(corner);
                    else
                        bounds = new Bounds(corner, Vector3.zero);
                    found = true;
                }
            }

            return bounds;
        }

        /// <summary>
        /// Whether t is, or stands under, one of the dependents of obj's ElementProperties.
        /// </summary>
        static bool InDependent(ElementProperties properties, GameObject obj, Transform t)
        {
            for (; properties != null && t != null && t != obj.transform; t = t.parent)
            {
                if (properties.dependencies.Exists(d => d.dependency == t.gameObject))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Whether obj's parent holds it as a dependency with lockScaleToRealSize.
        /// </summary>
        static bool IsLockedToRealSize(GameObject obj)
        {
            Transform parent = obj.transform.parent;
            ElementProperties properties = parent == null ? null : parent.GetComponent<ElementProperties>();
            return properties != null && properties.dependencies.Exists(d => d.dependency == obj && d.lockScaleToRealSize);
        }

        #endregion
    }
}
