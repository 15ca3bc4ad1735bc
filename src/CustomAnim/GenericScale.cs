/*
 * Plays the configured scale animation on an AnimComponentUI's scale channel. It restarts from
 * time 0 when enabled with autoStart, and stops without end callbacks when disabled.
 */
using UnityEngine;

namespace CustomAnim
{
    public class GenericScale : MonoBehaviour
    {
        [SerializeField] 
        private AnimConfig _scale;

        [SerializeField]
        private AnimComponentUI _anim;
        
        [SerializeField]
        private bool _autoStart = true;

        void InitAnim()
        {
            if (_anim == null)
            {
                _anim = GetComponent<AnimComponentUI>();
            }
        }
        
        public void StartAnim()
        {
            StartAnim(null);
        }

        /// <summary>
        /// The component is looked up on first use. Any scale animation already running is stopped
        /// with doOnEnd false, so its end callback does not fire when it is replaced.
        /// </summary>
        public void StartAnim(System.Action onEnd)
        {
            if (_anim == null)
            {
                InitAnim();
            }
            _anim.scale.Stop(false);
            _anim.scale.StartAnimAt(_scale, 0f, onEnd);
        }
        
        private void OnEnable()
        {
            // Waits for AnimationManager to be initialized before starting, so enabling early does
            // nothing until StartAnim is called.
            if (_autoStart && CustomTools.MonoSingleton<AnimationManager>.instance.isInit)
            {
                StartAnim();
            }
        }

        private void OnDisable()
        {
            // Checks the manager instance for null as well as isInit before stopping, and skips
            // the stop if the component was never found.
            if (CustomTools.MonoSingleton<AnimationManager>.instance != null && CustomTools.MonoSingleton<AnimationManager>.instance.isInit)
            {
                if (_anim != null)
                {
                    _anim.scale.Stop(false);
                }
            }
        }
    }
}
