/*
 * Scales a button on press and release, with separate configs for x and y, each continued from its
 * current value. StartDownAnim plays the _xUpScale and _yUpScale configs, and StartUpAnim plays
 * the _xDownScale and _yDownScale configs. timeDownAnim is the longer of the two down configs,
 * each measured as delay plus duration.
 */
using UnityEngine;
using System;
using CustomTools;
using MyCollection;
using CustomAnim;

namespace ixvito
{
    [RequireComponent(typeof(AnimComponentUI))]
    public class GenericButtonAnim : ButtonAnim
    {
        [SerializeField] private AnimConfig _xUpScale;
        [SerializeField] private AnimConfig _yUpScale;
        [SerializeField] private AnimConfig _xDownScale;
        [SerializeField] private AnimConfig _yDownScale;

        protected AnimComponentUI _anim;

        private float xDownTotalTime
        {
            get { return _xDownScale.delay + _xDownScale.duration; }
        }

        private float yDownTotalTime
        {
            get { return _yDownScale.delay + _yDownScale.duration; }
        }

        public override float timeDownAnim
        {
            get { return Mathf.Max(xDownTotalTime, yDownTotalTime); }
        }

        private void InitAnim()
        {
            _anim = GetComponent<AnimComponentUI>();
        }

        public override void StartUpAnim(bool clicked, Action onEnd)
        {
            if (_anim == null)
                InitAnim();
            Action onEndX = null, onEndY = null;
            // onEnd goes to whichever axis finishes last, so it fires once, after both axes are
            // done. Example: x at 0.1 + 0.2 = 0.3 and y at 0.25 gives the callback to x. On a tie,
            // x also gets it.
            if (xDownTotalTime < yDownTotalTime)
                onEndY = onEnd;
            else
                onEndX = onEnd;
            _anim.scale.x.ContinueAnim(_xDownScale, onEndX);
            _anim.scale.y.ContinueAnim(_yDownScale, onEndY);
        }

        public override void StartDownAnim()
        {
            if (_anim == null)
                InitAnim();
            _anim.scale.x.ContinueAnim(_xUpScale);
            _anim.scale.y.ContinueAnim(_yUpScale);
        }
    }
}
