/*
 * Animated button that plays press and release animations on pointer down and up. On click it
 * fires OnStartClick at once but delays OnClick until the release animation, the click sound or a
 * fixed wait ends. The ButtonAnim component is fetched on the first press or release.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MyCollection {
    
    [RequireComponent(typeof(ButtonAnim))]
    public class CustomButton : AdvancedButton {
        ButtonAnim _anim;

        void InitAnim(){
            _anim = GetComponent<ButtonAnim>();
        }
        
        public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {
            if (!IsInteractable() || !this.IsActive() || (ui != null && ui.inAnim)) {
                return;
            }
            if(_anim==null){
                InitAnim();
            }

            _anim.StartDownAnim();
        }

        public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData) {
            if (!IsInteractable() || !this.IsActive() || (ui != null && ui.inAnim)) {
                return;
            }
            if (_anim == null) {
                InitAnim();
            }
            _anim.StartUpAnim();
        }

        public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) {
            if (IsInteractable() && this.IsActive()) {
                if (ui == null || !ui.inAnim) {
                    OnStartClick.Invoke();

                    // Example: a sound length of 0.2 gives pretime 0.25, so a 0.3 second down
                    // animation takes the later branch and OnClick fires when the release
                    // animation ends.
                    float pretime=0.05f;
                    
                    if(playSound){
                        pretime += length;
                    }

                    Action onEnd;

                    float duration;

                    // On a short animation, OnClick waits for maxTime or for the sound, whichever
                    // is longer; a silent button always waits maxTime.
                    if(_anim.timeDownAnim < pretime){
                        onEnd=null;
                        if(SoundLength<this.maxTime || !playSound){
                            duration = maxTime;
                            if(playSound){
                                SoundEventManager.I.PlayMulti(clipSound);
                            }
                            // The coroutine runs on SoundEventManager.I, so the delayed OnClick
                            // still arrives if this button's object is deactivated meanwhile.
                            SoundEventManager.I.StartCoroutine(Wait());
                        }
                        else{
                            duration = SoundLength;
                            SoundEventManager.I.PlayMulti(clipSound, ()=>OnClick.Invoke());
                        }
                    }
                    else{
                        onEnd = ()=>{OnClick.Invoke();};
                        duration = _anim.timeDownAnim;
                        if (playSound) {
                            SoundEventManager.I.PlayMulti(clipSound);
                        }
                    }
                    if (ui) {
                        ui.animateFor(duration+0.1f);
                    }

                    // onEnd is null on the short-animation path, so OnClick then comes only from
                    // the sound callback or from Wait.
                    _anim.StartUpAnim(true, onEnd);
                    return;
                }
            }
            // Reached only when the click is refused; the disabled clip plays only if
            // soundDisabled is set.
            if (soundDisabled) {
                SoundEventManager.I.Play(clipSoundDisabled, 0f);
            }
        }

        IEnumerator Wait(){
            yield return new WaitForSeconds(maxTime);
            OnClick.Invoke();
        }
    }
}
