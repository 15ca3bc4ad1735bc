/*
 * Single-channel animation of a float, read through a getter and written through one setter. It is
 * also the base of AnimAngle.
 */
using UnityEngine;
using CustomTools;

using System;

namespace CustomAnim {
    public class AnimFloat : Anim<float> {

        /// <summary>
        /// Protected so subclasses such as AnimAngle can read the value.
        /// </summary>
        protected Func<float> _get;

        public AnimFloat(Func<float> get, Action<float> set) : base(set) {
            _get = get;
        }

        public override float value {
            get {
                return _get();
            }
            set {
                _binder[0].value = value;
            }
        }

        protected override void Extract(float t, float[] f) {
            f[0] = t;
        }

        protected override float Retrieve(float[] f) {
            return f[0];
        }

        /// <summary>
        /// Only distances are compared, not direction, so callers check IsBetweenStartAndTarget
        /// first. Example: start 2, target 6, current 5 gives 3/4 = 0.75. Current 5.999 gives
        /// 0.99975, which is above 0.99 and snaps to 1.
        /// </summary>
        protected override float GetProgressRatio(float current, float start, float target, float delta) {
            float startToCurrentDistance = Mathf.Abs(start - current);
            float startToTargetDistance = Mathf.Abs(start - target);

            if (startToTargetDistance == 0)
                return 1;

            if (startToCurrentDistance < delta)
                return 0;

            float result = startToCurrentDistance / startToTargetDistance;

            if (result > 1 - delta)
                return 1;

            return result;
        }

        /// <summary>
        /// Works whichever endpoint is larger and includes both ends. Example: start 6, target 2,
        /// current 3 is true.
        /// </summary>
        protected override bool IsBetweenStartAndTarget(float current, float start, float target) {
            float min = start;
            float max = start;

            if (min > target) {
                min = target;
            }

            if (max < target) {
                max = target;
            }


            return min <= current && current <= max;
        }

        protected override bool ApproximatelyEquals(float a, float b, float delta) {
            return Mathf.Abs(a - b) < delta;
        }
    }
}
