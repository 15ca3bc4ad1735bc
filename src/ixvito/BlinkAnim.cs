/*
 * Fades the attached FadeAnim in from zero each time the object is enabled, and restarts it from
 * its own end callback when _isInfinite is set. If the AnimationManager is not ready at enable
 * time, the start is deferred to Start through _startOnStart.
 */
using System;
using UnityEngine;
using CustomTools;
using CustomAnim;

namespace ixvito
{
    [RequireComponent(typeof(FadeAnim))]
    public class BlinkAnim : MonoBehaviour
    {
        [SerializeField] private bool _isInfinite;
        [SerializeField] private AnimConfig _fade;

        private FadeAnim _anim;
        private bool _startOnStart;

        private void InitAnim()
        {
            _anim = GetComponent<FadeAnim>();
        }

        private void StartAnim()
        {
            _startOnStart = false;
            if (_anim == null)
                InitAnim();
            Action onEnd = null;
            if (_isInfinite)
                onEnd = StartAnim;
            // Resetting fade to 0 makes each loop begin fully transparent instead of from the
            // value where the previous run ended.
            _anim.fade.value = 0.0f;
            _anim.fade.StartAnimAt(_fade, 0.0f, onEnd);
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
            if (_startOnStart)
            {
                _startOnStart = false;
                StartAnim();
            }
        }

        private void OnDisable()
        {
            _startOnStart = false;
            // Stop is called only when the manager is ready and the component has been fetched,
            // which is the only case in which StartAnim can have run.
            if (AnimationManager.instance != null && AnimationManager.instance.isInit &&
                _anim != null)
                _anim.fade.Stop();
        }
    }
}
