// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs between frames. The
// host (or a test) calls EngineLoop.Step once per frame; Reset clears the scene; SetApplicationPause
// plays the phone pausing and resuming the app.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private sealed class InvokeCall
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        internal static readonly List<Transform> _roots = new List<Transform>();
        internal static readonly List<Component> _components = new List<Component>();
        internal static readonly List<ScriptableObject> _scriptables = new List<ScriptableObject>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> _invokes = new List<InvokeCall>();
        private static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly HashSet<Object> _dying = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        private static readonly Dictionary<(Type, string, bool), MethodInfo> _methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static int _pass;

        public static void Step(float deltaTime)
        {
            _components.RemoveAll(c => c._destroyed);
            Time.BeginFrame(deltaTime);
            Input.BeginFrame();
            ResourceRequest.CompleteAll();
            foreach (Component c in _components.ToArray())
            {
                EnsureStarted(c);
            }
            while (Time._fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time._fixedTime += Time.fixedDeltaTime;
                Time._inFixedStep = true;
                SendAll("FixedUpdate");
                Rigidbody2D.Simulate(Time.fixedDeltaTime);
                Time._inFixedStep = false;
            }
            foreach (Component c in _components.ToArray())
            {
                if (EnsureStarted(c))
                {
                    Send(c, "Update", null);
                }
            }
            RunCoroutines(false);
            RunInvokes();
            SendAll("LateUpdate");
            RunDestroys();
            // Nothing is rendered, so this end-of-frame pass comes straight after LateUpdate and
            // the due destroys, where Unity runs it after rendering the frame.
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
        }

        public static void Reset()
        {
            foreach (Transform root in _roots.ToArray())
            {
                DestroyNow(root.gameObject);
            }
            foreach (ScriptableObject so in _scriptables.ToArray())
            {
                DestroyNow(so);
            }
            _roots.Clear();
            _components.Clear();
            _scriptables.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _pendingDestroy.Clear();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Physics2D.gravity = new Vector2(0f, -9.81f);
        }

        public static void SetApplicationPause(bool paused)
        {
            foreach (Component c in _components.ToArray())
            {
                if (c._awoken && c.isLive && !c._destroyed)
                {
                    Send(c, "OnApplicationPause", paused);
                }
            }
        }

        // --- messages ---

        private static bool EnsureStarted(Component c)
        {
            if (c._destroyed || !c._awoken || !c.isLive)
            {
                return false;
            }
            if (!c._started)
            {
                c._started = true;
                Send(c, "Start", null);
            }
            return !c._destroyed && c.isLive;
        }

        private static void SendAll(string message)
        {
            foreach (Component c in _components.ToArray())
            {
                if (c._started && !c._destroyed && c.isLive)
                {
                    Send(c, message, null);
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            (Type, string, bool) key = (type, name, withArgument);
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0) && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            _methods[key] = found;
            return found;
        }

        private static bool Send(Object target, string message, object argument)
        {
            MethodInfo m = FindMethod(target.GetType(), message, argument != null);
            if (m == null)
            {
                return false;
            }
            try
            {
                // Any message method returning an IEnumerator, Awake and Update included, is
                // started here as a coroutine on a MonoBehaviour, whereas Unity does this for
                // Start but reports an error for an Update that returns one.
                IEnumerator routine = m.Invoke(target, argument != null ? new[] { argument } : null) as IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;
                if (routine != null && mb != null)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }
            return true;
        }

        internal static bool CallByName(Object target, string method, object argument)
        {
            return Send(target, method, argument) || (argument != null && Send(target, method, null));
        }

        internal static void SendAwakeAndEnable(Object target)
        {
            Send(target, "Awake", null);
            Send(target, "OnEnable", null);
        }

        // --- activation ---

        internal static void AddRoot(Transform t)
        {
            _roots.Add(t);
        }

        internal static void Register(Component c)
        {
            _components.Add(c);
        }

        internal static void Wake(Component c)
        {
            if (!c._awoken && !c._destroyed)
            {
                c._awoken = true;
                Send(c, "Awake", null);
            }
            if (!c._enableSent && !c._destroyed && c.isLive)
            {
                c._enableSent = true;
                Send(c, "OnEnable", null);
            }
        }

        private static void Disable(Component c)
        {
            if (c._enableSent)
            {
                c._enableSent = false;
                Send(c, "OnDisable", null);
            }
        }

        internal static void RefreshActive(GameObject go)
        {
            List<GameObject> changed = new List<GameObject>();
            Recompute(go._transform, changed);
            foreach (GameObject g in changed)
            {
                foreach (Component c in g._components.ToArray())
                {
                    if (g._activeInHierarchy && !g._destroyed)
                    {
                        Wake(c);
                    }
                    else if (!g._activeInHierarchy)
                    {
                        Disable(c);
                        if (c is MonoBehaviour)
                        {
                            StopCoroutines((MonoBehaviour)c);
                        }
                    }
                }
            }
        }

        private static void Recompute(Transform t, List<GameObject> changed)
        {
            GameObject g = t._gameObject;
            bool active = g._activeSelf && (t._parent == null || t._parent._gameObject._activeInHierarchy);
            if (active != g._activeInHierarchy)
            {
                g._activeInHierarchy = active;
                changed.Add(g);
                foreach (Transform child in t._children)
                {
                    Recompute(child, changed);
                }
            }
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            if (b._destroyed || !b._awoken)
            {
                return;
            }
            if (b.isLive)
            {
                Wake(b);
            }
            else
            {
                Disable(b);
            }
        }

        // --- destruction ---

        internal static void ScheduleDestroy(Object obj, float time)
        {
            _pendingDestroy.Add(new KeyValuePair<Object, float>(obj, time));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> pending in _pendingDestroy.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    _pendingDestroy.Remove(pending);
                    if (pending.Key)
                    {
                        DestroyNow(pending.Key);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!_dying.Add(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                List<GameObject> all = new List<GameObject>();
                Collect(go._transform, all);
                foreach (GameObject g in all)
                {
                    g._components.ForEach(Disable);
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g._components.ToArray())
                    {
                        Finish(c);
                    }
                    g._activeInHierarchy = false;
                    g._destroyed = true;
                }
                go._transform.siblings.Remove(go._transform);
            }
            else if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (component != null)
            {
                Disable(component);
                Finish(component);
                component._gameObject._components.Remove(component);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Send(obj, "OnDisable", null);
                    Send(obj, "OnDestroy", null);
                    _scriptables.Remove((ScriptableObject)obj);
                }
                obj._destroyed = true;
            }
            _dying.Remove(obj);
        }

        private static void Finish(Component c)
        {
            if (c._awoken)
            {
                Send(c, "OnDestroy", null);
            }
            c._destroyed = true;
            if (c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)c);
            }
        }

        private static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t._gameObject);
            foreach (Transform child in t._children)
            {
                Collect(child, all);
            }
        }

        // --- finding ---

        internal static List<Object> FindAll(Type type, bool includeInactive, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            foreach (Transform root in _roots.ToArray())
            {
                FindIn(root, type, includeInactive, firstOnly, found);
            }
            foreach (ScriptableObject so in _scriptables)
            {
                if (type.IsInstanceOfType(so))
                {
                    found.Add(so);
                }
            }
            if (includeInactive)
            {
                found.AddRange(Resources.LoadedOfType(type));
            }
            return found;
        }

        private static void FindIn(Transform t, Type type, bool includeInactive, bool firstOnly, List<Object> found)
        {
            GameObject g = t._gameObject;
            if ((firstOnly && found.Count > 0) || !(includeInactive || g._activeInHierarchy))
            {
                return;
            }
            if (type.IsInstanceOfType(g))
            {
                found.Add(g);
            }
            foreach (Component c in g._components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    found.Add(c);
                }
            }
            foreach (Transform child in t._children)
            {
                FindIn(child, type, includeInactive, firstOnly, found);
            }
        }

        internal static T[] ToArray<T>(List<Object> found)
        {
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (T)(object)found[i];
            }
            return result;
        }

        // --- coroutines ---

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (ReferenceEquals(co._owner, owner))
                {
                    co._stopped = true;
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            _pass++;
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (!co._done && IsReady(co, endOfFrame))
                {
                    Advance(co);
                }
            }
            _coroutines.RemoveAll(co => co._done);
        }

        private static bool IsReady(Coroutine co, bool endOfFrame)
        {
            object wait = co._wait;
            if (co._stopped)
            {
                return true;
            }
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame && co._pass != _pass;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait)._done;
            }
            if (wait is AsyncOperation)
            {
                return ((AsyncOperation)wait).isDone;
            }
            return co._frame < Time.frameCount && (!(wait is WaitForSeconds) || Time.time >= co._resumeTime);
        }

        private static void Advance(Coroutine co)
        {
            while (true)
            {
                if (co._stopped || !co._owner || !co._owner._gameObject._activeInHierarchy)
                {
                    End(co);
                    return;
                }
                IEnumerator top = co._stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    End(co);
                    return;
                }
                if (!more)
                {
                    co._stack.Pop();
                    if (co._stack.Count == 0)
                    {
                        End(co);
                        return;
                    }
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator)
                {
                    co._stack.Push((IEnumerator)wait);
                    continue;
                }
                co._wait = wait;
                co._frame = Time.frameCount;
                co._pass = _pass;
                if (wait is WaitForSeconds)
                {
                    co._resumeTime = Time.time + ((WaitForSeconds)wait)._seconds;
                }
                if (wait is Coroutine && ((Coroutine)wait)._done)
                {
                    continue;
                }
                return;
            }
        }

        private static void End(Coroutine co)
        {
            co._done = true;
            co._stack.Clear();
            foreach (Coroutine waiting in _coroutines.ToArray())
            {
                if (waiting._wait == co && !waiting._done)
                {
                    Advance(waiting);
                }
            }
        }

        // --- Invoke ---

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            _invokes.Add(new InvokeCall { target = target, method = method, time = Time.time + delay });
        }

        private static void RunInvokes()
        {
            float now = Time.time;
            List<InvokeCall> due = _invokes.FindAll(call => call.time <= now);
            _invokes.RemoveAll(call => call.time <= now);
            foreach (InvokeCall call in due)
            {
                if (call.target && !Send(call.target, call.method, null))
                {
                    Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.method + " couldn't be called.");
                }
            }
        }
    }
}
