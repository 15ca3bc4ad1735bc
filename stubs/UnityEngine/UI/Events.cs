// Stand-in for the Unity engine UI events (UnityEngine.Events): UnityAction and UnityEvent with
// runtime listeners. Listeners are not serialized, so an Instantiate copy starts without them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Delegate> _calls;

        protected void AddCall(Delegate call)
        {
            if (_calls == null)
            {
                _calls = new List<Delegate>();
            }
            _calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            if (_calls != null)
            {
                _calls.Clear();
            }
        }

        // As in Unity, listeners added or removed during Invoke take effect from the next Invoke.
        protected Delegate[] GetCalls()
        {
            return _calls != null ? _calls.ToArray() : new Delegate[0];
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in GetCalls())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in GetCalls())
            {
                call(arg0);
            }
        }
    }
}
