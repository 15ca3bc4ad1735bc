/*
 * Plays a scale-in animation on a UI element through its AnimComponentUI and blocks raycasts on
 * the listed graphics while it runs. With AutoSet on, enabling the object sets the scale to zero
 * once the animation manager is ready. If _autoStart is also set, it then starts the animation and
 * fires _event at the end. Disabling the object stops the scale animation.
 */
using System;
using System.Collections.Generic;
using CustomAnim;
using CustomTools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ixvito
{
    [RequireComponent(typeof(AnimComponentUI))]
    public class AppearanceAnim : MonoBehaviour
    {
        [SerializeField]
        private bool _autoStart;
        [SerializeField]
        private AnimConfig _scale;
        [SerializeField]
        private UnityEvent _event;


        public bool AutoSet = true;
        [SerializeField]
        private List<MaskableGraphic> _toDisable = new List<MaskableGraphic>();
        private AnimComponentUI _anim;
        private Action _onEnd;

        private void InitAnim()
        {
            _anim = GetComponent<AnimComponentUI>();
        }

        /// <summary>
        /// Fetches the anim component on first use, so this can be called even when OnEnable did
        /// not fetch it. Raycasts stay off until OnEndAnim, which turns them back on before calling
        /// onEnd.
        /// </summary>
        public void StartAnim(Action onEnd = null)
        {
            _onEnd = onEnd;
            if (_anim == null)
            {
                InitAnim();
            }

            SetInteractable(false);
            _anim.scale.StartAnimAt(_scale, 0f, OnEndAnim);
        }

        private void OnEndAnim()
        {
            SetInteractable(true);

            if(_onEnd != null)
            {
                _onEnd();
            }
        }
        
        /// <summary>
        /// Does nothing until AnimationManager reports isInit, so an object enabled before then
        /// keeps its scale and does not animate.
        /// </summary>
        private void OnEnable()
        {
            if (!AutoSet)
                return;

            if(MonoSingleton<AnimationManager>.instance.isInit)
            {
                if (_anim == null)
                {
                    InitAnim();
                }

                _anim.scale.value = Vector3.zero;
                if(_autoStart)
                {
                    StartAnim(()=>
                    {
                        _event.Invoke();
                    });
                }
            }
        }

        private void OnDisable()
        {
            if(MonoSingleton<AnimationManager>.instance != null && MonoSingleton<AnimationManager>.instance.isInit)
            {
                if (_anim != null)
                {
                    _anim.scale.Stop(false);
                }
            }
        }

        private void SetInteractable(bool interactable)
        {
            for (int i = 0; i < _toDisable.Count; ++i)
            {
                _toDisable[i].raycastTarget = interactable;
            }
        }
    }
}
