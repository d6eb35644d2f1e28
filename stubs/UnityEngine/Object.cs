// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): plain C# objects that the host's frame loop (Host.cs) drives with the engine's messages.
// No rendering, physics or scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>At once, unlike the engine's end of frame: OnDisable, OnDestroy, detached from its parent.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Passing a Transform destroys its whole GameObject in this stub, whereas Unity
            // refuses to destroy a Transform and logs an error.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform t) t.gameObject.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        /// <summary>Clones a GameObject or a Component's GameObject with its children and components.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopySerializedFields(c, (Component)pair.Value, map);
            foreach (var pair in map)
                if (pair.Key is GameObject g) ((GameObject)pair.Value).active = g.active;
            copy.name = source.name + "(Clone)";
            copy.transform.CopyLocal(source.transform);
            copy.RefreshTree();
            return (T)map[original];
        }

        static void CopySerializedFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serialization.Fields(from.GetType()))
            {
                object v = f.GetValue(from);
                if (v is Object o && !(o is null) && map.TryGetValue(o, out Object mapped)) v = mapped;
                // Arrays, lists and [Serializable] class values are passed by reference here, so
                // the original and the clone share them; Unity's Instantiate gives the clone its
                // own copies of serialized data.
                f.SetValue(to, v);
            }
        }
    }

    /// <summary>The engine's serialization rules, as far as the scripts rely on them.</summary>
    static class Serialization
    {
        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Unlike Unity, this stub picks fields by visibility and attributes alone, so readonly
            // fields and fields of types Unity does not serialize, such as dictionaries, are
            // included too.
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
        }

        /// <summary>A null array, List, UnityEvent, string or [Serializable] class field gets an empty instance, as the inspector gives it.</summary>
        public static void FillEmpty(object target, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.FieldType.IsValueType || f.IsInitOnly) continue;
                Type t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) continue;
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || typeof(UnityEventBase).IsAssignableFrom(t)
                    || t.IsDefined(typeof(SerializableAttribute), false))
                {
                    if (t.GetConstructor(Type.EmptyTypes) == null) continue;
                    v = Activator.CreateInstance(t);
                    if (!(v is IList) && !(v is UnityEventBase)) FillEmpty(v, depth + 1);
                }
                if (v != null) f.SetValue(target, v);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        internal bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            AttachComponent(rect ? new RectTransform() : new Transform());
            Host.Register(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            RefreshTree();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            Serialization.FillEmpty(c, 0);
            c.Refresh();
            return c;
        }

        void AttachComponent(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Host.Register(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.CollectInChildren(found, includeInactive);
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            // Unlike Unity's Find, a name with slashes is not read as a path through the hierarchy
            // here; it is matched only against whole object names.
            return Host.Objects.OfType<GameObject>().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>Awake, OnEnable and OnDisable for every component below whose state the last change altered.</summary>
        internal void RefreshTree()
        {
            foreach (Component c in components.ToArray()) c.Refresh();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.RefreshTree();
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b && b.isActiveAndEnabled) { b.isActiveAndEnabled = false; c.SendMessage("OnDisable"); }
            if (c.awoken) c.SendMessage("OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in components.ToArray().Reverse()) if (!(c is Transform)) RemoveComponent(c);
            transform.SetParent(null, false);
            transform.destroyed = true;
            destroyed = true;
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.active = false;
            map[this] = copy;
            map[transform] = copy.transform;
            if (transform is RectTransform r) ((RectTransform)copy.transform).CopyRect(r);
            foreach (Component c in components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(cc);
                if (c is Behaviour b) ((Behaviour)cc).enabledField = b.enabledField;
                map[c] = cc;
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.CloneTree(map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.transform.CopyLocal(child);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        internal virtual void Refresh()
        {
            if (destroyed || !gameObject.activeInHierarchy || awoken) return;
            awoken = true;
            if (this is MonoBehaviour) SendMessage("Awake");
        }

        /// <summary>Calls the most derived parameterless method of that name, public or private.</summary>
        internal bool SendMessage(string method)
        {
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    try
                    {
                        object result = m.Invoke(this, null);
                        if (result is IEnumerator routine && this is MonoBehaviour mb) mb.StartCoroutine(routine);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    return true;
                }
            }
            return false;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool isActiveAndEnabledField;
        internal bool started;

        public bool enabled
        {
            get { return enabledField; }
            set { if (enabledField != value) { enabledField = value; Refresh(); } }
        }

        public bool isActiveAndEnabled { get { return isActiveAndEnabledField; } internal set { isActiveAndEnabledField = value; } }

        internal override void Refresh()
        {
            base.Refresh();
            if (destroyed) return;
            bool shouldRun = enabledField && gameObject.activeInHierarchy;
            if (shouldRun == isActiveAndEnabledField) return;
            isActiveAndEnabledField = shouldRun;
            if (!gameObject.activeInHierarchy) Host.StopCoroutines(this);
            if (this is MonoBehaviour) SendMessage(shouldRun ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the named method after that many seconds of frames.</summary>
        public void Invoke(string methodName, float time) { Host.Schedule(this, methodName, time); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            for (Type t = GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return StartCoroutine((IEnumerator)m.Invoke(this, null));
            }
            throw new MissingMethodException(GetType().Name, methodName);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }
}
