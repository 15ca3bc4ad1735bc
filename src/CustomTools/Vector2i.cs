/*
 * Integer 2D point or offset for board cells and pixel positions. top is +y and bottom is -y.
 * Converting to Vector2 is implicit; converting back rounds each axis to the nearest int.
 */
using System;
using UnityEngine;

namespace CustomTools
{
    /// <summary>
    /// [Serializable] with public x and y fields lets Unity store the value in serialized fields.
    /// </summary>
    [Serializable]
    public struct Vector2i
    {
        public int x;
        public int y;

        public static readonly Vector2i zero = new Vector2i(0, 0);
        public static readonly Vector2i left = new Vector2i(-1, 0);
        public static readonly Vector2i right = new Vector2i(1, 0);
        public static readonly Vector2i top = new Vector2i(0, 1);
        public static readonly Vector2i bottom = new Vector2i(0, -1);

        public Vector2i(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Sums the gaps on each axis: (1,2) to (4,-2) gives 3 + 4 = 7.
        /// </summary>
        public static int ManhattanDistance(Vector2i a, Vector2i b)
        {
            return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y);
        }

        public static Vector2i operator +(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.x + b.x, a.y + b.y);
        }

        public static Vector2i operator -(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.x - b.x, a.y - b.y);
        }

        public static Vector2i operator -(Vector2i a)
        {
            return new Vector2i(-a.x, -a.y);
        }

        public static Vector2i operator *(Vector2i a, int d)
        {
            return new Vector2i(a.x * d, a.y * d);
        }

        /// <summary>
        /// Scaling by a float leaves the integer grid, so this overload returns a Vector2: (1,2) *
        /// 0.5f gives (0.5,1).
        /// </summary>
        public static Vector2 operator *(Vector2i a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        /// <summary>
        /// Equality is exact on both axes and agrees with GetHashCode, so the struct can serve as a
        /// dictionary key.
        /// </summary>
        public static bool operator ==(Vector2i a, Vector2i b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Vector2i a, Vector2i b)
        {
            return !(a == b);
        }

        /// <summary>
        /// A boxed value of any other type, Vector2 included, never equals a Vector2i.
        /// </summary>
        public override bool Equals(object other)
        {
            return other is Vector2i && this == (Vector2i)other;
        }

        /// <summary>
        /// x is multiplied before the XOR, so (1,0) hashes to 397 and (0,1) to 1 instead of
        /// colliding.
        /// </summary>
        public override int GetHashCode()
        {
            return x * 397 ^ y;
        }

        public static implicit operator Vector2(Vector2i v)
        {
            return new Vector2(v.x, v.y);
        }

        /// <summary>
        /// This conversion is explicit because it drops fractions, and Mathf.RoundToInt sends
        /// halves to the even integer, so (2.5,-0.4) gives (2,0).
        /// </summary>
        public static explicit operator Vector2i(Vector2 v)
        {
            return new Vector2i(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }
}
