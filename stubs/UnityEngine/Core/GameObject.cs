// Stand-in for the Unity engine (UnityEngine): GameObject, a named node holding a Transform and other
// components, active or not; activation sends Awake, OnEnable and OnDisable as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _activeInHierarchy = true;

        /// <summary>
        /// Any string can be assigned here; Unity throws when the tag is not defined in its tag
        /// manager.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform))
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            SetTransform(rect ? new RectTransform() : new Transform());
            EngineLoop.AddRoot(_transform);
            foreach (Type type in components)
            {
                if (GetComponent(type) == null)
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, Type transformType, bool activeSelf)
        {
            this.name = name;
            _activeSelf = activeSelf;
            _activeInHierarchy = false;
            SetTransform((Transform)Activator.CreateInstance(transformType, true));
        }

        private void SetTransform(Transform t)
        {
            _transform = t;
            t._gameObject = this;
            _components.Insert(0, t);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            // A destroyed object silently ignores SetActive here, whereas Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (_activeSelf != value && !_destroyed)
            {
                _activeSelf = value;
                EngineLoop.RefreshActive(this);
            }
        }

        // An active GameObject by name, or by path from a root ("Root/Child").
        public static GameObject Find(string name)
        {
            int slash = name.IndexOf('/');
            foreach (Transform root in EngineLoop._roots)
            {
                Transform found = slash < 0 ? FindActive(root, name)
                    : root.name == name.Substring(0, slash) ? root.Find(name.Substring(slash + 1)) : null;
                if (found != null && found.gameObject._activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        private static Transform FindActive(Transform t, string name)
        {
            if (!t._gameObject._activeInHierarchy)
            {
                return null;
            }
            if (t.name == name)
            {
                return t;
            }
            foreach (Transform child in t._children)
            {
                Transform found = FindActive(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(_transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return _transform;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (_activeInHierarchy)
            {
                EngineLoop.Wake(c);
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
            EngineLoop.Register(c);
        }

        private void ReplaceTransform(Transform t)
        {
            Transform old = _transform;
            List<Transform> siblings = old.siblings;
            siblings[siblings.IndexOf(old)] = t;
            t._parent = old._parent;
            t.CopyLocalFrom(old);
            t._children.AddRange(old._children);
            foreach (Transform child in t._children)
            {
                child._parent = t;
            }
            _components.Remove(old);
            old._destroyed = true;
            SetTransform(t);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T && !c._destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectComponents(result);
            return result.ToArray();
        }

        internal void CollectComponents<T>(List<T> result)
        {
            foreach (Component c in _components)
            {
                if (c is T && !c._destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(_transform, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !t.gameObject._activeInHierarchy)
            {
                return;
            }
            t.gameObject.CollectComponents(result);
            foreach (Transform child in t._children.ToArray())
            {
                CollectInChildren(child, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            T[] all = GetComponentsInParent<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (includeInactive || t.gameObject._activeInHierarchy)
                {
                    t.gameObject.CollectComponents(result);
                }
            }
            return result.ToArray();
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in _components.ToArray())
            {
                received |= EngineLoop.CallByName(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
