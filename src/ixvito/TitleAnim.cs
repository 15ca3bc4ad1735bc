/*
 * Plays the _scale config on the attached AnimComponentUI each time the object is enabled, raises
 * _onEnd when it finishes, and stops the scale when disabled. An enable before the
 * AnimationManager is initialised is simply skipped, with no later retry.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;

namespace ixvito
{
    [RequireComponent(typeof(AnimComponentUI))]
    public class TitleAnim : MonoBehaviour
    {
        [SerializeField] private AnimConfig _scale;

        [SerializeField] private UnityEngine.Events.UnityEvent _onEnd;
        private AnimComponentUI _anim;

        private void InitAnim()
        {
            _anim = GetComponent<AnimComponentUI>();
        }

        private void StartAnim()
        {
            if (_anim == null) InitAnim();
            // _onEnd.Invoke is bound to the event object itself, so the listeners used are the
            // ones registered when the animation ends, not when it starts.
            _anim.scale.StartAnimAt(_scale, 0.0f, _onEnd.Invoke);
        }

        private void OnEnable()
        {
            if (AnimationManager.instance.isInit)
                StartAnim();
        }

        private void OnDisable()
        {
            if (AnimationManager.instance != null && AnimationManager.instance.isInit &&
                _anim != null)
                _anim.scale.Stop();
        }
    }
}
