/*
 * Places dependent objects relative to the local bounds of the object that carries
 * ElementProperties, and records offsets for each zone. On each axis, a position is the bounds
 * minimum plus size times anchor, plus positionToAnchor. UpdateDependencyTransform turns that
 * point into world space through the parent's TRS matrix, copies the parent's rotation, and can
 * also reparent or resize the dependent object. ExecuteInEditMode makes Update run in the editor
 * as well as in play, so dependencies follow the parent while it is edited. Static helpers return
 * zero, null or false when the parent or its component is absent.
 */
namespace Configuration
{
    using Zalriria.Tools;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [ExecuteInEditMode]
    public class ElementProperties : MonoBehaviour
    {
        /// <summary>
        /// Each entry places one object relative to this object's bounds.
        /// </summary>
        public List<Dependency> dependencies = new List<Dependency>();
        /// <summary>
        /// SetZoneOffsetData keeps one entry per zone and creates the list when it is null.
        /// </summary>
        public List<ZoneOffsetData> zoneOffsetData;

        public void Update()
        {
            UpdateDependencyTransforms(base.gameObject);
        }

        /// <summary>
        /// Applies the anchor formula on every axis with no special case for -1. Example: min.x -1,
        /// size.x 2, anchor.x 0.5 and positionToAnchor.x 0.1 give x 0.1. Returns zero when parent
        /// is null or has no ElementProperties.
        /// </summary>
        public static Vector3 GetActiveDependencyPosition(GameObject parent, Dependency dependency)
        {
            Debug.Log(parent);
            if (parent == null)
            {
                return Vector3.zero;
            }
            ElementProperties component = parent.GetComponent<ElementProperties>();
            Debug.Log(component);
            if (component == null)
            {
                return Vector3.zero;
            }
            Vector3 position = Vector3.zero;
            Bounds localSceneBounds = SizeTools.GetLocalSceneBounds(parent, true);
            Vector3 min = localSceneBounds.min;
            Vector3 size = localSceneBounds.size;
            position.x += ((min.x + (size.x * dependency.anchor.x)) + dependency.positionToAnchor.x);
            position.y += ((min.y + (size.y * dependency.anchor.y)) + dependency.positionToAnchor.y);
            return (position + new Vector3(0f, 0f, (min.z + (size.z * dependency.anchor.z)) + dependency.positionToAnchor.z));
        }

        /// <summary>
        /// Returns the list copied into an array, or null when parent is null or has no
        /// ElementProperties.
        /// </summary>
        public static Dependency[] GetDependencies(GameObject parent)
        {
            if (parent == null)
            {
                return null;
            }
            ElementProperties component = parent.GetComponent<ElementProperties>();
            if (component != null)
            {
                return component.dependencies.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Uses the entry at dependencyIndex with the same formula as GetActiveDependencyPosition.
        /// Returns zero when the parent, the entry, its object or the component is missing; an
        /// index outside the list makes GetDependency throw.
        /// </summary>
        public static Vector3 GetDependencyPosition(GameObject parent, int dependencyIndex)
        {
            Debug.Log(parent);
            if (parent == null)
            {
                return Vector3.zero;
            }
            Dependency dependency = GetDependency(parent, dependencyIndex);
            if (dependency == null)
            {
                return Vector3.zero;
            }
            if (dependency.dependency == null)
            {
                return Vector3.zero;
            }
            ElementProperties component = parent.GetComponent<ElementProperties>();
            Debug.Log(component);
            if (component == null)
            {
                return Vector3.zero;
            }
            Vector3 position = Vector3.zero;
            Bounds localSceneBounds = SizeTools.GetLocalSceneBounds(parent, true);
            Vector3 min = localSceneBounds.min;
            Vector3 size = localSceneBounds.size;
            position.x += ((min.x + (size.x * component.dependencies[dependencyIndex].anchor.x)) + component.dependencies[dependencyIndex].positionToAnchor.x);
            position.y += ((min.y + (size.y * component.dependencies[dependencyIndex].anchor.y)) + component.dependencies[dependencyIndex].positionToAnchor.y);
            return (position + new Vector3(0f, 0f, (min.z + (size.z * component.dependencies[dependencyIndex].anchor.z)) + component.dependencies[dependencyIndex].positionToAnchor.z));
        }

        /// <summary>
        /// UpdateDependencyTransform uses this overload, and dependency must not be null. An anchor
        /// axis of exactly -1 drops the bounds term, so only positionToAnchor counts on that axis:
        /// bounds min (0,0,0), size (2,2,2), anchor (-1,0,1) and no offset give (0,0,2).
        /// </summary>
        public static Vector3 GetDependencyPosition(GameObject parent, Dependency dependency)
        {
            if (parent == null)
            {
                return Vector3.zero;
            }
            ElementProperties component = parent.GetComponent<ElementProperties>();
            if (component == null)
            {
                return Vector3.zero;
            }
            Vector3 position = Vector3.zero;
            Bounds localSceneBounds = SizeTools.GetLocalSceneBounds(parent, true);
            Vector3 min = localSceneBounds.min;
            Vector3 size = localSceneBounds.size;
            position.x += (((dependency.anchor.x != -1f) ? (min.x + (size.x * dependency.anchor.x)) : 0f) + dependency.positionToAnchor.x);
            position.y += (((dependency.anchor.y != -1f) ? (min.y + (size.y * dependency.anchor.y)) : 0f) + dependency.positionToAnchor.y);
            return (position + new Vector3(0f, 0f, ((dependency.anchor.z != -1f) ? (min.z + (size.z * dependency.anchor.z)) : 0f) + dependency.positionToAnchor.z));
        }

        /// <summary>
        /// Compares each entry's object with dependency using Unity's equality; a null input logs a
        /// warning and returns false.
        /// </summary>
        public static bool HasDependency(GameObject parent, GameObject dependency)
        {
            if ((parent == null) || (dependency == null))
            {
                Debug.LogWarning("HasDependency - parent or dependency is null");
                return false;
            }
            ElementProperties component = parent.GetComponent<ElementProperties>();
            if (component != null)
            {
                return (component.dependencies.FindIndex(e => e.dependency == dependency) >= 0);
            }
            return false;
        }

        /// <summary>
        /// dependencyIndex must be inside the list, or the List indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Dependency GetDependency(GameObject parent, int dependencyIndex)
        {
            if (parent == null)
            {
                return null;
            }
            ElementProperties component = parent.GetComponent<ElementProperties>();
            if (component != null)
            {
                return component.dependencies[dependencyIndex];
            }
            return null;
        }

        /// <summary>
        /// Adds the component and the list if missing, then updates the zone's entry; a zero offset
        /// removes the entry instead. Setting zone 3 to (0,1,0) adds it, a later zero removes it,
        /// and a zero for an absent zone does nothing.
        /// </summary>
        public static void SetZoneOffsetData(GameObject obj, int zone, Vector3 offset)
        {
            if (obj == null)
            {
                return;
            }
            ElementProperties properties = obj.GetComponent<ElementProperties>();
            if (properties == null)
            {
                properties = obj.AddComponent<ElementProperties>();
            }
            Debug.Log(properties);
            if (properties.zoneOffsetData == null)
            {
                properties.zoneOffsetData = new List<ZoneOffsetData>();
            }
            int index = properties.zoneOffsetData.FindIndex(e => e.zoneID == zone);
            if ((index >= 0) && (index < properties.zoneOffsetData.Count))
            {
                if (offset != Vector3.zero)
                {
                    properties.zoneOffsetData[index].offset = offset;
                }
                else
                {
                    properties.zoneOffsetData.RemoveAt(index);
                }
            }
            else if (offset != Vector3.zero)
            {
                properties.zoneOffsetData.Add(new ZoneOffsetData(zone, offset));
            }
        }

        /// <summary>
        /// parent must not be null; an entry whose object is null is skipped.
        /// </summary>
        public static void UpdateDependencyTransform(GameObject parent, Dependency dependency)
        {
            if (dependency.dependency != null)
            {
                if (dependency.isParent)
                {
                    // The world position written below overrides wherever SetParent leaves the
                    // object.
                    dependency.dependency.transform.SetParent(parent.transform);
                }
                Vector3 dependencyPosition = GetDependencyPosition(parent, dependency);
                // The point is divided by the parent's localScale and by
                // SizeTools.GetHierarchyScale, then the TRS matrix multiplies it by lossyScale.
                // With localScale 2, hierarchy scale 1 and lossyScale 2, x 4 becomes 2 and is
                // scaled back to 4 before rotation and translation.
                dependencyPosition.x /= parent.transform.localScale.x;
                dependencyPosition.y /= parent.transform.localScale.y;
                dependencyPosition.z /= parent.transform.localScale.z;
                dependencyPosition.x /= SizeTools.GetHierarchyScale(parent).x;
                dependencyPosition.y /= SizeTools.GetHierarchyScale(parent).y;
                dependencyPosition.z /= SizeTools.GetHierarchyScale(parent).z;
                Matrix4x4 parentMatrix = Matrix4x4.TRS(parent.transform.position, parent.transform.rotation, parent.transform.lossyScale);
                dependency.dependency.transform.position = parentMatrix.MultiplyPoint(dependencyPosition);
                // Any rotation of the dependency's own is overwritten on every update.
                dependency.dependency.transform.rotation = parent.transform.rotation;
                if (dependency.lockScaleToRealSize)
                {
                    // Feeds the size that SizeTools.GetSize reports with false back into
                    // SizeTools.SetSize.
                    Vector3 size = SizeTools.GetSize(dependency.dependency, false);
                    SizeTools.SetSize(dependency.dependency, size);
                }
            }
        }

        /// <summary>
        /// Updates entries in list order; does nothing for a null parent or a parent without the
        /// component.
        /// </summary>
        public static void UpdateDependencyTransforms(GameObject parent)
        {
            if (parent == null)
            {
                return;
            }
            Dependency[] dependencies = GetDependencies(parent);
            if (dependencies != null)
            {
                for (int i = 0; i < dependencies.Length; i++)
                {
                    UpdateDependencyTransform(parent, dependencies[i]);
                }
            }
        }

        /// <summary>
        /// The true argument includes inactive descendants, and the search covers masterObject
        /// itself; masterObject must not be null.
        /// </summary>
        public static void UpdateHierarchyDependencies(GameObject masterObject)
        {
            ElementProperties[] componentsInChildren = masterObject.GetComponentsInChildren<ElementProperties>(true);
            foreach (ElementProperties properties in componentsInChildren)
            {
                UpdateDependencyTransforms(properties.gameObject);
            }
        }

        [Serializable]
        public class Dependency
        {
            public GameObject dependency;
            /// <summary>
            /// Fraction of the parent's bounds on each axis, 0 at the minimum and 1 at the maximum;
            /// -1 skips that axis in the Dependency overload of GetDependencyPosition.
            /// </summary>
            public Vector3 anchor;
            [Help("USAGE: Defines the anchor's position relative to the mesh's limits\nVALUE: any\n0 (left-most mesh limit)\n1 (right most mesh limit)")]
            public Vector3 positionToAnchor;
            [Space(15f)]
            public bool isParent;
            public bool lockScaleToRealSize;

            /// <summary>
            /// lockScaleToRealSize keeps its default of false here.
            /// </summary>
            public Dependency(GameObject pDependencyObject, bool setParent, Vector3 pAnchor, Vector3 pPositionToAnchor)
            {
                this.dependency = pDependencyObject;
                this.anchor = pAnchor;
                this.positionToAnchor = pPositionToAnchor;
                this.isParent = setParent;
            }

            public Dependency()
            {
                this.Reset();
            }

            /// <summary>
            /// With anchor -1 on every axis, GetDependencyPosition(GameObject, Dependency) places a
            /// reset entry at positionToAnchor alone.
            /// </summary>
            public void Reset()
            {
                this.dependency = null;
                this.anchor = -Vector3.one;
                this.positionToAnchor = Vector3.zero;
                this.isParent = false;
            }
        }

        [Serializable]
        public class ZoneOffsetData
        {
            public int zoneID;
            public Vector3 offset;

            public ZoneOffsetData()
            {
                this.zoneID = -1;
                this.offset = Vector3.zero;
            }

            public ZoneOffsetData(int pZoneID, Vector3 pOffset)
            {
                this.zoneID = pZoneID;
                this.offset = pOffset;
            }
        }
    }
}
