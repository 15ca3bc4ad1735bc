// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object. A destroyed
// object compares equal to null, as in Unity; Destroy is carried out at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId;

        private readonly int _instanceId = --_nextInstanceId;
        internal bool _destroyed;

        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override string ToString()
        {
            return (name ?? "") + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object))
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        private static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o._destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null))
            {
                return !IsAlive(b);
            }
            if (ReferenceEquals(b, null))
            {
                return !IsAlive(a);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsAlive(obj))
            {
                EngineLoop.ScheduleDestroy(obj, Time.time + t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsAlive(obj))
            {
                EngineLoop.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Scenes are never unloaded here, so every object already outlives a scene load.
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            List<Object> found = EngineLoop.FindAll(typeof(T), false, true);
            return found.Count > 0 ? (T)found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.ToArray<T>(EngineLoop.FindAll(typeof(T), false, false));
        }
    }
}
