/*
 * Plays the _bump scale config on the attached AnimComponentUI whenever the object is enabled, and
 * chains it to itself when _isInfinite is set. A start requested before the AnimationManager is
 * initialised waits for Start. Disabling clears that request and stops the scale animation.
 */
using System;
using UnityEngine;
using CustomTools;
using CustomAnim;

namespace ixvito
{
    [RequireComponent(typeof(AnimComponentUI))]
    public class BumpAnim : MonoBehaviour
    {
        [SerializeField] private bool _isInfinite;
        [SerializeField] private AnimConfig _bump;

        private AnimComponentUI _anim;
        private bool _startOnStart;

        private void InitAnim()
        {
            _anim = GetComponent<AnimComponentUI>();
        }

        private void StartAnim()
        {
            _startOnStart = false;
            if (_anim == null)
                InitAnim();
            Action onEnd = null;
            if (_isInfinite)
                onEnd = StartAnim;
            _anim.scale.StartAnimAt(_bump, 0.0f, onEnd);
        }

        private void OnEnable()
        {
            if (AnimationManager.instance != null && AnimationManager.instance.isInit)
                StartAnim();
            else
                _startOnStart = true;
        }

        private void Start()
        {
            // Unity calls Start only once per object, so a later re-enable that happens while the
            // manager is not ready sets the flag but gets no deferred start.
            if (_startOnStart)
                StartAnim();
        }

        private void OnDisable()
        {
            _startOnStart = false;
            if (AnimationManager.instance != null && AnimationManager.instance.isInit &&
                _anim != null)
                _anim.scale.Stop();
        }
    }
}
