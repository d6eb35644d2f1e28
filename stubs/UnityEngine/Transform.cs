// Stand-in for the Unity engine's Transform and RectTransform: a hierarchy of local position, rotation and
// scale, with world values worked out through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// World position, rotation and scale are never stored: each read walks up the parents, and
    /// each world setter converts back through the parent.
    /// </summary>
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentField;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentField; } set { SetParent(value); } }
        public Transform root { get { return parentField == null ? this : parentField.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>
        /// Matches only a direct child's exact name, so a slash path finds nothing, unlike Unity,
        /// which walks it.
        /// </summary>
        public Transform Find(string n) { return children.Find(c => c.name == n); }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>
        /// With no parent this throws, unlike Unity, which reorders the object among the scene's
        /// root objects.
        /// </summary>
        public void SetAsFirstSibling()
        {
            parentField.children.Remove(this);
            parentField.children.Insert(0, this);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (!destroyed) gameObject.RefreshTree();
        }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 lossyScale { get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); } }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return parentField == null ? inParent : parentField.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentField == null ? p : parentField.InverseTransformPoint(p);
            Vector3 q = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 translation, Transform relativeTo)
        {
            position += relativeTo == null ? translation : relativeTo.TransformDirection(translation);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        internal void CopyLocal(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }
    }

    /// <summary>
    /// Setting these fields moves or resizes nothing, unlike Unity, where they drive the local
    /// position and size.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

        internal void CopyRect(RectTransform other)
        {
            anchoredPosition = other.anchoredPosition;
            sizeDelta = other.sizeDelta;
            anchorMin = other.anchorMin;
            anchorMax = other.anchorMax;
        }
    }
}
