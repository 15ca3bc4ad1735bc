/*
 * Vector3 animation whose per-axis members are AnimAngle, so axis-wise runs take the shorter turn.
 * The whole-vector run inherited from AnimVector3 has no such wrapping.
 */
using UnityEngine;
using CustomTools;

using System;

namespace CustomAnim {
    public class AnimRotation : AnimVector3 {
        public AnimRotation(Func<Vector3> get, Action<float> setX, Action<float> setY, Action<float> setZ) : base(get, setX, setY, setZ) {
           

            // These replace the AnimFloat members the base constructor created. They read through
            // the get parameter because the base's _get is private.
            x = new AnimAngle(() => { return get().x; }, setX);
            y = new AnimAngle(() => { return get().y; }, setY);
            z = new AnimAngle(() => { return get().z; }, setZ);
        }
    }
}
