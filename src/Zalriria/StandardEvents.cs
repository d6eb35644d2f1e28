/*
 * Declares non-generic, `[Serializable]` subclasses of `UnityEvent` for common parameter types.
 * Concrete types like these can be serialized by Unity and shown as editable event fields in the
 * Inspector, where listeners are bound without code. Each class adds no members of its own; it
 * only fixes the parameter types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Zalriria
{
    namespace StandardEvents
    {
        [Serializable]
        public class BasicEvent : UnityEvent { }

        //***************** Strings

        [Serializable]
        public class StringEvent : UnityEvent<string> { }
        /// <summary>
        /// Listeners receive the list reference itself, so changes they make are seen by the
        /// caller.
        /// </summary>
        [Serializable]
        public class StringListEvent : UnityEvent<List<string>> { }
        [Serializable]
        public class DoubleStringEvent : UnityEvent<string, string> { }

        //***************** Integers

        [Serializable]
        public class IntEvent : UnityEvent<int> { }

        //***************** Floats

        [Serializable]
        public class FloatEvent : UnityEvent<float> { }

        //***************** Vectors

        [Serializable]
        public class Vector2Event : UnityEvent<Vector2> { }
        [Serializable]
        public class Vector2IntEvent : UnityEvent<Vector2Int> { }

        [Serializable]
        public class Vector3Event : UnityEvent<Vector3> { }
        /// <summary>
        /// Used for a set of points, such as the corners passed to `ProjectManager.SetCorners`.
        /// </summary>
        [Serializable]
        public class Vector3ArrayEvent : UnityEvent<Vector3[]> { }

        [Serializable]
        public class QuaternionEvent : UnityEvent<Quaternion> { }

        [Serializable]
        public class Vector3IntEvent : UnityEvent<Vector3Int> { }
    
    //***************** bool

        [Serializable]
        public class BoolEvent : UnityEvent<bool> { }

    //***************** Transform
    [Serializable]
        public class TransformEvent : UnityEvent<Transform> { }

        //***************** GameObject
        [Serializable]
        public class GameObjectEvent : UnityEvent<GameObject> { }

    //***************** Textures
        [Serializable]
        public class Texture2DEvent : UnityEvent<Texture2D> { }

        [Serializable]
        public class SpriteEvent : UnityEvent<Sprite> { }

        [Serializable]
        public class WWWEvent : UnityEvent<WWW> { }

    }



}
