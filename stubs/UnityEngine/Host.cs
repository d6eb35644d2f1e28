// Stand-in for the part of the Unity engine that hosts the scripts: its player loop. The host (the example or
// a test) calls Host.Frame for each frame; the scene is what the host builds in code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        class Scheduled
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        static readonly List<Object> objects = new List<Object>();
        static readonly List<Scheduled> invokes = new List<Scheduled>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Every live GameObject and Component, in the order made.</summary>
        internal static IEnumerable<Object> Objects
        {
            get
            {
                objects.RemoveAll(o => o.destroyed);
                return objects.ToArray();
            }
        }

        internal static void Register(Object o) { objects.Add(o); }

        internal static void Schedule(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Scheduled { owner = owner, method = method, due = Time.time + delay });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (routine.MoveNext()) coroutines.Add(c);
            return c;
        }

        /// <summary>Deactivating an object stops its coroutines at once, as in the engine.</summary>
        internal static void StopCoroutines(Behaviour owner) { coroutines.RemoveAll(c => c.owner == owner); }

        /// <summary>
        /// One frame of that many seconds: time advances, then pending Start, Update, the Invokes now due, the
        /// coroutines waiting for this frame (a yielded number or null waits one frame) and OnGUI.
        /// </summary>
        public static void Frame(float deltaTime = 1 / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour b in Running())
                if (!b.started) { b.started = true; b.SendMessage("Start"); }
            foreach (MonoBehaviour b in Running()) if (b.started) b.SendMessage("Update");
            foreach (Scheduled s in invokes.Where(s => s.due <= Time.time).OrderBy(s => s.due).ToArray())
            {
                invokes.Remove(s);
                if (s.owner != null) s.owner.SendMessage(s.method);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == null || !c.routine.MoveNext()) coroutines.Remove(c);
            }
            foreach (MonoBehaviour b in Running()) b.SendMessage("OnGUI");
            Input.keysDown.Clear();
        }

        /// <summary>Runs frames until that many seconds have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1 / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Frame(deltaTime);
        }

        /// <summary>Destroys every object and forgets pending work, time and input: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Objects.OfType<GameObject>().Where(g => g.transform.parent == null).ToArray()) Object.Destroy(root);
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Input.touches.Clear();
            Input.mouseButtons = new bool[3];
            Input.mouseScrollDelta = Vector2.zero;
            Input.deviceOrientation = DeviceOrientation.Unknown;
            Input.keysDown.Clear();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return Objects.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled && !b.destroyed);
        }
    }
}
