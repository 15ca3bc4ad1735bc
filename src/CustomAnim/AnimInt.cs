/*
 * Animates an int through a float setter. The animated channel carries floats, and turning them
 * into an int is left to the setter. Retrieve truncates toward zero: 2.7 gives 2 and -2.7 gives
 * -2.
 */
using CustomTools;
using UnityEngine;

using System;

namespace CustomAnim {
    public class AnimInt : Anim<int> {

        Func<int> _get;

        public AnimInt(Func<int> get, Action<float> set) : base(set) {
            _get = get;
        }

        public override int value {
            get {
                return _get();
            }
            set {
                _binder[0].value = value;
            }
        }

        protected override void Extract(int t, float[] f) {
            f[0] = t;
        }

        protected override int Retrieve(float[] f) {
            return (int)f[0];
        }

        /// <summary>
        /// The differences are integers, so with the 0.01 tolerance the near-start test only fires
        /// at a distance of 0. Example: start 0, target 4, current 1 gives 0.25.
        /// </summary>
        protected override float GetProgressRatio(int current, int start, int target, float delta) {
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
        /// Inclusive range check that works in either direction.
        /// </summary>
        protected override bool IsBetweenStartAndTarget(int current, int start, int target) {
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

        /// <summary>
        /// With an integer difference and a small delta this is true only for equal values.
        /// </summary>
        protected override bool ApproximatelyEquals(int a, int b, float delta) {
            return Mathf.Abs(a - b) < delta;
        }
     }
}
