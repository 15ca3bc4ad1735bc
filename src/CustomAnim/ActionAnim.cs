/*
 * Stores an optional start callback and end callback and runs each on request, doing nothing when
 * the stored one is null.
 */
using UnityEngine;
using System;
using MemoryManagement;

namespace CustomAnim
{
    public class ActionAnim : Resource<ActionAnim>
    {
        [SerializeField] Action _onStart;
        [SerializeField] Action _onEnd;

        /// <summary>
        /// Replaces both callbacks together; passing null clears one.
        /// </summary>
        public void Set(Action onStart, Action onEnd)
        {
            _onStart = onStart;
            _onEnd = onEnd;
        }

        public void OnStart()
        {
            if (_onStart != null)
                _onStart();
        }

        public void OnEnd()
        {
            if (_onEnd != null)
                _onEnd();
        }

        protected override void OnRelease()
        {
            base.OnRelease();
        }
    }
}
