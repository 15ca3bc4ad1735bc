/*
 * Covers the screen with a fade, runs a caller's action once it is covered, then fades back out;
 * meanwhile ads are hidden and MenuManager is told the interface animates for the whole span.
 * StartHide passes _delayOnMiddle where the show passes 0, so that pause falls between the two
 * fades.
 */
using CustomTools;
using System;
using UnityEngine;
using UnityEngine.UI;


namespace ixvito
{
    public class BlackDissolve : MonoSingleton<BlackDissolve>
    {
        [SerializeField] CustomAnim.FadeAnim _fade;
        [SerializeField] float _delayOnMiddle;
        [SerializeField] float _timeShowAnim;
        [SerializeField] float _timeHideAnim;
        [SerializeField] string _curveShowAnim = "default";
        [SerializeField] string _curveHideAnim = "default";

        public void DoTransition(System.Action onMiddle)
        {
            StartShowUp(onMiddle);

            MonoSingleton<MenuManager>.instance.HideAllAds();
            // For example 0.3 + 0.2 + 0.3 gives 0.8 seconds.
            MonoSingleton<MenuManager>.instance.UiAnimatedFor(_timeShowAnim + _delayOnMiddle + _timeHideAnim);
        }

        void StartShowUp(System.Action onMiddle)
        {
            _fade.fade.StartAnim(1f, _timeShowAnim, 0f,()=> { OnMiddle(onMiddle); },null,_curveShowAnim);
        }

        void OnMiddle(System.Action onMiddle)
        {
            if(onMiddle != null)
            {
                onMiddle();
            }
          
            StartHide();
        }

        void StartHide()
        {
            _fade.fade.StartAnim(0f, _timeHideAnim, _delayOnMiddle, null,null, _curveHideAnim);
        }
    }
}
