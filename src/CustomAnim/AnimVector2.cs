/*
 * Animates a Vector2 as two float channels x and y, with one AnimFloat per axis for single-axis
 * runs. Progress is measured as straight-line distance from start.
 */
using CustomTools;
using UnityEngine;

using System;

namespace CustomAnim {
    public class AnimVector2 : Anim<Vector2> {

        public AnimFloat x;
        public AnimFloat y;

        Func<Vector2> _get;

        /// <summary>
        /// setX and setY become binder indices 0 and 1.
        /// </summary>
        public AnimVector2(Func<Vector2> get, Action<float> setX, Action<float> setY) : base(setX, setY) {

            _get = get;

            x = new AnimFloat(() => { return _get().x; }, setX);
            y = new AnimFloat(() => { return _get().y; }, setY);
        }

        public override Vector2 value {
            get {
                return _get();
            }
            // Writes immediately through the base binder, without animation.
            set {
                _binder[0].value = value.x;
                _binder[1].value = value.y;
            }
        }

        protected override void Extract(Vector2 t, float[] f) {
            for (int i = 0; i < 2; i++) {
                f[i] = t[i];
            }
        }

        protected override Vector2 Retrieve(float[] f) {
            var a = new Vector2();

            for (int i = 0; i < 2; i++) {
                a[i] = f[i];
            }

            return a;
        }

        /// <summary>
        /// Example: start (0,0), target (3,4), distance 5. Current (1.5,2) is 2.5 from start, which
        /// gives 0.5.
        /// </summary>
        protected override float GetProgressRatio(Vector2 current, Vector2 start, Vector2 target, float delta) {
            float startToCurrentDistance = Vector2.Distance(start, current);
            float startToTargetDistance = Vector2.Distance(start, target);

            // A zero-length path counts as finished and avoids dividing by zero.
            if (startToTargetDistance == 0)
                return 1;

            if (startToCurrentDistance < delta)
                return 0;

            float result = startToCurrentDistance / startToTargetDistance;

            // Ratios within delta of 1 snap to 1.
            if (result > 1 - delta)
                return 1;

            return result;
        }

        protected override bool IsBetweenStartAndTarget(Vector2 current, Vector2 start, Vector2 target) {
            // The on-path test is delegated to MathHelper.PointIsOnSegment instead of the
            // projection used for Vector3 and Color.
            return MathHelper.PointIsOnSegment(current, start, target);
        }

        protected override bool ApproximatelyEquals(Vector2 a, Vector2 b, float delta) {
            // Euclidean distance compared with delta.
            return (a - b).magnitude < delta;
        }
    }
}
