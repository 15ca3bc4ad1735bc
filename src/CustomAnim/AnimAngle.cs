/*
 * Animates an angle in degrees as a float. Before each run it rewrites the target so the change
 * takes the shorter way round the circle.
 */
using UnityEngine;
using CustomTools;

using System;

namespace CustomAnim {
    public class AnimAngle : AnimFloat {
        public AnimAngle(Func<float> get, Action<float> set) : base(get, set) { }

        /// <summary>
        /// Example: start 350, target 10. The delta is -340, normalised to 20; the candidates are
        /// 20 and -340, so 20 is kept. The new target becomes 370, and the start is passed on
        /// unchanged.
        /// </summary>
        protected override void OverrideDataAtStart(AnimData data) {
            float a = data.config.start[0];
            float b = data.config.target[0];

            float delta = b - a;
            // The C# remainder keeps the sign of the dividend, so adding 720 before the second
            // modulo brings the result into 0 to 360.
            delta = (delta % 360 + 720) % 360;

            float angle = delta;
            float angle2 = delta - 360;

            // On a tie at 180 the first test fails, so -180 is used.
            if (Mathf.Abs(angle) < Mathf.Abs(angle2))
                delta = angle;
            else
                delta = angle2;

            float[] newTarget = new float[1];
            newTarget[0] = a + delta;

            data.config.OverrideStartAndTarget(data.config.start, newTarget);
        }

        float AngleFormat(float f) {
            if (f > 180) {
                return 360 - f;
            }
            else {
                return f;
            }
        }
    }
}
