// Stand-in for the Unity engine (UnityEngine): the copy made by Object.Instantiate. Each component is
// a new instance of its type, then its serialized fields are copied (public or [SerializeField]
// fields that are not [NonSerialized], static or readonly, of a type Unity serializes); references
// into the copied tree point at the copies; [Serializable] classes, arrays and List<T> are copied
// the same way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        // The copy keeps the original's local position, rotation and scale, under parent if given.
        internal static Object Clone(Object original, Transform parent)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original is Component ? ((Component)original)._gameObject : original as GameObject;
            if (source == null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    ScriptableObject.Register((ScriptableObject)copy);
                }
                return copy;
            }

            List<GameObject> sources = new List<GameObject>();
            Collect(source._transform, sources);
            List<Component[]> pairs = new List<Component[]>();
            foreach (GameObject src in sources)
            {
                GameObject dst = new GameObject(src.name, src._transform.GetType(), src != source && src._activeSelf);
                dst.tag = src.tag;
                dst._transform.CopyLocalFrom(src._transform);
                map[src] = dst;
                map[src._transform] = dst._transform;
                foreach (Component c in src._components)
                {
                    if (c is Transform || c._destroyed)
                    {
                        continue;
                    }
                    Component copy = (Component)CreateInstance(c.GetType());
                    if (c is Behaviour)
                    {
                        ((Behaviour)copy)._enabled = ((Behaviour)c)._enabled;
                    }
                    dst.Attach(copy);
                    map[c] = copy;
                    pairs.Add(new[] { c, copy });
                }
                if (src != source)
                {
                    Transform copyParent = (Transform)map[src._transform._parent];
                    dst._transform._parent = copyParent;
                    copyParent._children.Add(dst._transform);
                }
            }
            foreach (Component[] pair in pairs)
            {
                CopyFields(pair[0], pair[1], map);
            }

            GameObject root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root._transform._parent = parent;
            root._transform.siblings.Add(root._transform);
            root.SetActive(source._activeSelf);
            return (Object)map[original];
        }

        private static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t._gameObject);
            foreach (Transform child in t._children)
            {
                Collect(child, all);
            }
        }

        internal static object CreateInstance(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(f.FieldType))
                    {
                        f.SetValue(target, Copy(f.GetValue(source), map));
                    }
                }
            }
        }

        /// <summary>
        /// Nested containers such as int[][] or List&lt;int[]&gt; pass this check and are copied,
        /// whereas Unity serializes no multilevel container and so does not copy such fields.
        /// </summary>
        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            if (IsEngineStruct(t))
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        private static bool IsEngineStruct(Type t)
        {
            return t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        }

        /// <summary>
        /// A [Serializable] object met twice is copied once and shared by both fields in the clone,
        /// cycles included, and a null one stays null; Unity's serializer copies such objects by
        /// value per field, stops at a depth of ten, and turns a null one into a new instance.
        /// </summary>
        private static object Copy(object value, Dictionary<object, object> map)
        {
            object done;
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || IsEngineStruct(value.GetType()))
            {
                return value;
            }
            if (map.TryGetValue(value, out done))
            {
                return done;
            }
            if (value is Object)
            {
                return value;
            }
            Type type = value.GetType();
            if (value is Array)
            {
                Array array = (Array)value;
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = arrayCopy;
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(Copy(array.GetValue(i), map), i);
                }
                return arrayCopy;
            }
            if (value is IList && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList listCopy = (IList)Activator.CreateInstance(type);
                map[value] = listCopy;
                foreach (object item in (IList)value)
                {
                    listCopy.Add(Copy(item, map));
                }
                return listCopy;
            }
            object copy = CreateInstance(type);
            if (!type.IsValueType)
            {
                map[value] = copy;
            }
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
