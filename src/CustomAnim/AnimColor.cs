/*
 * Animates a Color as four float channels r, g, b, a, each written by its own setter. It also
 * exposes one AnimFloat per channel, built on the same getter and setters, so a single channel can
 * be animated on its own. The progress and path checks treat the colour as a 4D vector.
 */
using CustomTools;
using UnityEngine;

using System;

namespace CustomAnim {
    public class AnimColor : Anim<Color> {
        public AnimFloat r;
        public AnimFloat g;
        public AnimFloat b;
        public AnimFloat a;

        Func<Color> _get;

        /// <summary>
        /// Setter order fixes the binder indices 0 to 3, which the value setter, Extract and
        /// Retrieve all rely on.
        /// </summary>
        public AnimColor(Func<Color> get, Action<float> setR, Action<float> setG, Action<float> setB, Action<float> setA) : base(setR, setG, setB, setA) {

            _get = get;

            r = new AnimFloat(() => { return _get().r; }, setR);
            g = new AnimFloat(() => { return _get().g; }, setG);
            b = new AnimFloat(() => { return _get().b; }, setB);
            a = new AnimFloat(() => { return _get().a; }, setA);
        }

        public override Color value {
            get {
                return _get();
            }
            // Writes immediately through the base binder's linkers, without animation and ignoring
            // any overwrite binder.
            set {
                _binder[0].value = value.r;
                _binder[1].value = value.g;
                _binder[2].value = value.b;
                _binder[3].value = value.a;
            }
        }

        /// <summary>
        /// The Color indexer maps 0 to 3 to r, g, b, a, so f needs at least four entries.
        /// </summary>
        protected override void Extract(Color t, float[] f) {
            for (int i = 0; i < 4; i++) {
                f[i] = t[i];
            }
        }

        protected override Color Retrieve(float[] f) {
            var a = new Color();

            for (int i = 0; i < 4; i++) {
                a[i] = f[i];
            }

            return a;
        }

        /// <summary>
        /// Example: start (0,0,0,1), target (1,1,1,1), distance about 1.732. Current
        /// (0.5,0.5,0.5,1) is about 0.866 from start, which gives a ratio of 0.5.
        /// </summary>
        protected override float GetProgressRatio(Color current, Color start, Color target, float delta) {
            float startToCurrentDistance = Vector4.Distance(start, current);
            float startToTargetDistance = Vector4.Distance(start, target);

            // A zero-length path counts as finished, and this check also keeps the division below
            // from dividing by zero.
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

        protected override bool IsBetweenStartAndTarget(Color current, Color start, Color target) {
            // Current is projected onto the start to target segment; it counts as on the path only
            // if it lies within _delta of that projection.
            var nearestPoint = Math3d.ProjectPointOnLineSegment((Vector4)start, (Vector4)target, (Vector4)current);

            float distance = Vector3.Distance((Vector4)current, nearestPoint);

            return distance < _delta;
        }

        protected override bool ApproximatelyEquals(Color a, Color b, float delta) {
            return ((Vector4)(a - b)).magnitude < delta;
        }
    }
}
