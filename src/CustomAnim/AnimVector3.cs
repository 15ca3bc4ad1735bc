/*
 * Animates a Vector3 as three float channels x, y and z, with one AnimFloat per axis for
 * single-axis runs. AnimRotation swaps those per-axis members for AnimAngle. Progress and path
 * tests are geometric: distance from start, and distance to the start to target segment.
 */
using CustomTools;
using UnityEngine;

using System;

namespace CustomAnim {
    public class AnimVector3 : Anim<Vector3> {

        public AnimFloat x;
        public AnimFloat y;
        public AnimFloat z;

        Func<Vector3> _get;

        /// <summary>
        /// setX, setY and setZ become binder indices 0 to 2.
        /// </summary>
        public AnimVector3(Func<Vector3> get, Action<float> setX, Action<float> setY, Action<float> setZ) : base(setX,setY, setZ) {

            _get = get;

            x = new AnimFloat(() => { return _get().x; }, setX);
            y = new AnimFloat(() => { return _get().y; }, setY);
            z = new AnimFloat(() => { return _get().z; }, setZ);
        }

        public override Vector3 value {
            get {
                return _get();
            }
            // Writes immediately through the base binder, without animation.
            set {
                _binder[0].value = value.x;
                _binder[1].value = value.y;
                _binder[2].value = value.z;
            }
        }

        /// <summary>
        /// The Vector3 indexer maps 0 to 2 to x, y, z.
        /// </summary>
        protected override void Extract(Vector3 t, float[] f) {
            for (int i = 0; i < 3; i++) {
                f[i] = t[i];
            }
        }

        protected override Vector3 Retrieve(float[] f) {
            var a = new Vector3();

            for (int i = 0; i < 3; i++) {
                a[i] = f[i];
            }

            return a;
        }

        //length relationship between start to current and start to target, where current az on line segment between start and target;
        protected override float GetProgressRatio(Vector3 current, Vector3 start, Vector3 target, float delta) {
            // Example: start (0,0,0), target (0,0,10), current (0,0,2.5) gives 2.5/10 = 0.25.
            float startToCurrentDistance = Vector3.Distance(start, current);
            float startToTargetDistance = Vector3.Distance(start, target);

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

        protected override bool IsBetweenStartAndTarget(Vector3 current, Vector3 start, Vector3 target) {
            // The projection is onto the segment, so points past either end are compared with the
            // nearest endpoint. Example: start z=0, target z=10, current z=12 projects to z=10,
            // which is 2 away, so the result is false.
            var nearestPoint = Math3d.ProjectPointOnLineSegment(start, target, current);

            float distance = Vector3.Distance(current, nearestPoint);

            return distance < _delta;
        }

        protected override bool ApproximatelyEquals(Vector3 a, Vector3 b, float delta) {
            return (a - b).magnitude < delta;
        }
    }
}
