/// <summary>
/// Eases a value between two endpoints: a progress fraction passes through a shaping curve, and the
/// curve's output scales the distance from a to b. A static field holds one shared instance per
/// curve class, and the three public methods use the anticipate, overshoot and decelerate ones.
/// Each curve overrides the base Interpolate, which otherwise returns 0.
/// </summary>
public static class Interpolation {
    static Interpolators.Interpolator _linear = new Interpolators.LinearInterpolator();
    static Interpolators.Interpolator _anticipate = new Interpolators.AnticipateInterpolator();
    static Interpolators.Interpolator _overshoot = new Interpolators.OvershootInterpolator();
    static Interpolators.Interpolator _anticipateOvershoot = new Interpolators.AnticipateOvershootInterpolator();
    static Interpolators.Interpolator _accelerate = new Interpolators.AccelerateInterpolator();
    static Interpolators.Interpolator _decelerate = new Interpolators.DecelerateInterpolator();
    static Interpolators.Interpolator _cycle = new Interpolators.CycleInterpolator();
    static Interpolators.Interpolator _bounce = new Interpolators.BounceInterpolator();
    static Interpolators.Interpolator _flipFlap = new Interpolators.FlipFlapInterpolator();

    public static float LerpAnticipate(float a, float b, float f) {
        return a + (b - a) * _anticipate.Interpolate(f);
    }

    public static float LerpOvershoot(float a, float b, float f) {
        return a + (b - a) * _overshoot.Interpolate(f);
    }

    public static float LerpDecelerate(float a, float b, float f) {
        // LerpDecelerate(0, 10, 0.5) gives 0 + 10 * 0.75 = 7.5.
        return a + (b - a) * _decelerate.Interpolate(f);
    }
}

namespace Interpolators {
    public sealed class AccelerateInterpolator : Interpolator {
        public float factor = 1f;

        public override float Interpolate(float input) {
            // Factor 1 uses plain squaring, equal to Pow(input, 2); larger factors start slower
            // and finish steeper.
            if (this.factor == 1f) {
                return input * input;
            }
            return UnityEngine.Mathf.Pow(input, 2f * this.factor);
        }
    }

    public sealed class AnticipateInterpolator : Interpolator {
        public float tension = 2f;

        public override float Interpolate(float input) {
            // With tension 2, input 0.5 gives 0.25 * (1.5 - 2) = -0.125, dipping below 0 before
            // ending at 1.
            return input * input * ((this.tension + 1f) * input - this.tension);
        }
    }

    public sealed class AnticipateOvershootInterpolator : Interpolator {
        public float tension = 3f;

        static float AnticipateCurve(float t, float s) {
            return t * t * ((s + 1f) * t - s);
        }

        static float OvershootCurve(float t, float s) {
            return t * t * ((s + 1f) * t + s);
        }

        public override float Interpolate(float input) {
            // The first half runs the anticipate curve on doubled input, and the second half runs
            // a shifted overshoot curve; with tension 3 both give 0.5 at input 0.5, and input 1
            // gives 1.
            if (input < 0.5f) {
                return 0.5f * AnticipateCurve(input * 2f, this.tension);
            }
            return 0.5f * (OvershootCurve(input * 2f - 2f, this.tension) + 2f);
        }
    }

    public sealed class BounceInterpolator : Interpolator {
        public float phase;
        public bool bounce;
        public float amplitude = 1f;
        public float mass = 0.09f;
        public float stiffness = 12f;

        public override float Interpolate(float input) {
            // With defaults the angular rate is sqrt(12 / 0.09), about 11.55; the added PI makes
            // offset 1 at input 0 (result 0), and (1 - input) fades it to 0 at input 1.
            float offset = -UnityEngine.Mathf.Cos(UnityEngine.Mathf.Sqrt(this.stiffness / this.mass) * input + this.phase + UnityEngine.Mathf.PI) * (1f - input) * this.amplitude;
            // The absolute offset keeps the result at or below 1.
            if (this.bounce) {
                return 1f - UnityEngine.Mathf.Abs(offset);
            }
            return 1f - offset;
        }
    }

    public sealed class CycleInterpolator : Interpolator {
        public float cycles = 2f;

        public override float Interpolate(float input) {
            // Two cycles give 0 at inputs 0, 0.5 and 1, peaking at 0.25 and 0.75.
            return UnityEngine.Mathf.Abs(UnityEngine.Mathf.Sin(this.cycles * UnityEngine.Mathf.PI * input));
        }
    }

    public sealed class DecelerateInterpolator : Interpolator {
        public float factor = 1f;

        public override float Interpolate(float input) {
            if (this.factor == 1f) {
                return 1f - (1f - input) * (1f - input);
            }
            return 1f - UnityEngine.Mathf.Pow(1f - input, 2f * this.factor);
        }
    }

    public sealed class FlipFlapInterpolator : Interpolator {
        public float cycles = 1f;

        public override float Interpolate(float input) {
            // One cycle gives a single hump peaking at 0.5 and back to 0 at 1.
            return UnityEngine.Mathf.Abs(UnityEngine.Mathf.Sin(this.cycles * UnityEngine.Mathf.PI * input));
        }
    }

    public abstract class Interpolator {
        protected Interpolator() {
        }

        public virtual float Interpolate(float input) {
            return 0f;
        }
    }

    public sealed class LinearInterpolator : Interpolator {
        public LinearInterpolator() {
        }

        public override float Interpolate(float input) {
            return input;
        }
    }

    public sealed class OvershootInterpolator : Interpolator {
        public float tension = 2f;

        public override float Interpolate(float input) {
            // After the shift, input 0 maps to 0 and 1 to 1; with tension 2, input 0.5 gives
            // 1.125, past the end.
            input -= 1f;
            return input * input * ((this.tension + 1f) * input + this.tension) + 1f;
        }
    }
}
