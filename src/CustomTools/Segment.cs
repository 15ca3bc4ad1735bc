/*
 * Value type for a segment between the 3D points A and B. delta, negativeDelta, Length and
 * Direction use only x and y, so z is stored but ignored in every measurement.
 */
using UnityEngine;
namespace CustomTools {
    public struct Segment {
        public Vector3 A;
        public Vector3 B;

        /// <summary>
        /// Always the negation of delta: A minus B in x and y.
        /// </summary>
        public Vector2 negativeDelta {
            get {
                return new Vector2(A.x -B.x ,A.y -B.y);
            }
        }

        public Vector2 delta {
            get {
                return new Vector2(B.x -A.x,B.y -A.y);
            }
        }

	    public Segment(Segment segment) {
            A = segment.A;
            B = segment.B;
        }

        public Segment(Vector3 a,Vector3 b) {
            A = a;
            B = b;
        }

        public float Length() {
            float dx = delta.x;
            float dy = delta.y;
            return Mathf.Sqrt(dx * dx + dy * dy);
        }

        public Vector2 Direction() {
            return B - A;
        }
    }
}
