/*
 * Static 2D and 3D geometry helpers: depth along a ray, signed angles between directions, parallel
 * offsets, line and segment intersection, point-to-line and point-to-segment distances, and
 * projection of a point by angle and distance. Routines that take a Segment read only x and y,
 * through delta and negativeDelta, so z plays no part in them. Angles are in degrees unless a name
 * says radians. Angle returns the signed turn given by Mathf.DeltaAngle, and Bissectrix,
 * ProjectPoint and ProjetMiddlePoint build on it to place a point between two directions.
 */
using UnityEngine;
namespace CustomTools {
	public static partial class MathHelper {

        /// <summary>
        /// Divides the depth by the cosine of the unsigned angle between the ray and
        /// Vector3.forward. Example: a direction 60 degrees off forward has cosine 0.5, so a depth
        /// of 10 needs a distance of 20. A direction at 90 degrees has cosine zero, and the float
        /// division yields infinity.
        /// </summary>
        public static float GetDistanceOnRay(Ray ray,float zDetph) {
            float angle = Vector3.Angle(Vector3.forward, ray.direction);
            float radAngle = angle * Mathf.Deg2Rad;
            float cos = Mathf.Cos(radAngle);
            return zDetph / cos;
        }
        /// <summary>
        /// The normalized direction's z component equals that same cosine, so the returned point
        /// always lies exactly zDepth past ray.origin along z.
        /// </summary>
        public static Vector3 GetPointOnRayAt(Ray ray,float zDepth) {
            float distance = GetDistanceOnRay(ray, zDepth);
            return ray.GetPoint(distance);
        }


		/// <summary>
		/// Double counterpart of Mathf.Clamp01. NaN fails both comparisons and is returned
		/// unchanged.
		/// </summary>
		public static double DoubleClamp01(double value) {

			if( value > 1 ) {
				return 1;
			}
			else if( value < 0) {
				return 0;
			}
			return value;

		}

        /// <summary>
        /// The comparison is strict, so a difference exactly equal to epsilon counts as unequal,
        /// and an epsilon of zero never returns true.
        /// </summary>
        public static bool ApproximatelyEquals(float a,float b,float epsilon) {
            return Mathf.Abs(a - b)<epsilon;
        }


        /// <summary>
        /// Converts each vector to its polar angle with Atan2, then lets DeltaAngle wrap the
        /// difference into the shortest signed turn, positive counter-clockwise. Example: from
        /// (1,0) to (0,1) gives 90, and the reverse gives -90.
        /// </summary>
        public static float Angle(Vector2 from, Vector2 to) {
            return Mathf.DeltaAngle(Mathf.Atan2(from.y, from.x) * Mathf.Rad2Deg, Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg);
        }

        /// <summary>
        /// The same signed angle, measured at origin between the directions towards from and
        /// towards to.
        /// </summary>
        public static float Angle(Vector2 origin, Vector2 from, Vector2 to) {
            var fromRelative = from - origin;
            var toRelative = to - origin;
            return Angle(fromRelative,toRelative);
        }

        /// <summary>
        /// Half the signed angle at origin, which is the turn from the direction of from to the
        /// bisector.
        /// </summary>
        public static float Bissectrix(Vector2 origin, Vector2 from, Vector2 to) {
            var angle = Angle(origin, from, to);
            return angle * 0.5f;
        }


        /// <summary>
        /// Moves both endpoints by offset times the unit normal (delta.y, -delta.x), which points
        /// to the right of A-to-B. Example: (0,0)-(1,0) with offset 2 becomes (0,-2)-(1,-2). z is
        /// left unchanged, and a zero-length segment divides by zero, which gives NaN coordinates.
        /// </summary>
        public static Segment GetParallelSegment(Segment segment, float offset) {
            float length = segment.Length();
            Segment transformed = new Segment(segment);
            {
                transformed.A.x += offset * segment.delta.y / length;
                transformed.A.y += offset * segment.negativeDelta.x / length;

                transformed.B.x += offset * segment.delta.y / length;
                transformed.B.y += offset * segment.negativeDelta.x / length;
            }
            return transformed;
        }


        /// <summary>
        /// Treats each segment as an infinite line through A with direction delta. delta is a
        /// Vector2, so the line direction has zero z.
        /// </summary>
        public static bool LineLineIntersection(out Vector3 intersection, Segment a,Segment b) {
            return LineLineIntersection(out intersection,a.A,a.delta,b.A,b.delta);
        }


        /// <summary>
        /// The lines meet only if the offset between them lies in the plane of both directions,
        /// which makes planarFactor zero, and the directions are not parallel, which makes their
        /// cross product nonzero. Example: point (0,0,0) with direction (1,0,0), and point (2,-1,0)
        /// with direction (0,1,0), give the crosses (0,0,1) and (0,0,2), so s = 2 and the result is
        /// (2,0,0).
        /// </summary>
        public static bool LineLineIntersection(out Vector3 intersection, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2) {

            Vector3 lineVec3 = linePoint2 - linePoint1;
            Vector3 crossVec1and2 = Vector3.Cross(lineVec1, lineVec2);
            Vector3 crossVec3and2 = Vector3.Cross(lineVec3, lineVec2);

            float planarFactor = Vector3.Dot(lineVec3, crossVec1and2);

            //Lines are coplanar and not parallel. Take into account rounding errors.
            if (Mathf.Abs(planarFactor) < 0.0001f && crossVec1and2.sqrMagnitude > 0.0001f) {
                // s counts lengths of lineVec1 and is not clamped, so the point can lie beyond the
                // segments the vectors came from.
                float s = Vector3.Dot(crossVec3and2, crossVec1and2) / crossVec1and2.sqrMagnitude;
                intersection = linePoint1 + (lineVec1 * s);
                return true;
            }

            //Lines are not coplanar, or are parallel, so there is no single intersection point.
            else {
                intersection = Vector3.zero;
                return false;
            }
        }



        /// <summary>
        /// det is the negated 2D cross of (b-a) and (p-a). det2 applies the same test to a point
        /// rotated +90 degrees from b, which always gives -|b-a|². The product is positive only
        /// when p lies counter-clockwise of a-to-b. Points exactly on the line, and any input with
        /// a equal to b, return false.
        /// </summary>
        public static bool isAtLeft(Vector2 p,Vector2 a, Vector2 b) {
            float det = (p.x - a.x) * (b.y - a.y) - (p.y - a.y) * (b.x - a.x);
            Vector2 perp = GetPerpendicularDirection(a,b,1);
            Vector2 c = a + perp;
            float det2 = (c.x - a.x) * (b.y - a.y) - (c.y - a.y) * (b.x - a.x);

            return det * det2 > 0;
        }


        /// <summary>
        /// Solves a + t*b = c + u*d. t is cross(e,d)/cross(b,d) and u is cross(e,b)/cross(b,d), and
        /// both must lie in [0,1], endpoints included. Example: (0,0)-(2,0) against (1,-1)-(1,1)
        /// gives kross 4 and t = u = 0.5, so the result is (1,0).
        /// </summary>
        public static bool IntersectSegments(out Vector2 intersection,  Segment first,Segment second)
        {
            Vector2 a = first.A;
            Vector2 b = first.delta;
            Vector2 c = second.A;
            Vector2 d = second.delta;

            Vector2 e = c - a;

            float kross = Cross2D(b, d);
            float eCrossD = Cross2D(e, d);
            float eCrossB = Cross2D(e, b);
            

            // This is an exact zero test, so nearly parallel segments still divide by a tiny
            // kross. That gives huge lerp values, which then fail the range check.
            if (kross != 0)
            {
                float line1Lerp = eCrossD / kross;
                float line2Lerp = eCrossB / kross;

                if ((line1Lerp >= 0) && (line1Lerp <= 1) && (line2Lerp >= 0) && (line2Lerp <= 1))
                {
                    intersection = a + (line1Lerp * b);
                    return true;
                }
                else
                {
                    intersection = new Vector2(0, 0);
                    return false;
                }
            }
            else
            {
                // A zero eCrossB as well as a zero kross means the second segment's start lies on
                // the first segment's line.
                if (eCrossB == 0)
                {
                    // Colinear
                    // Calculate their relative positions.  If either is within the other, they overlap!
                    float sqrLen1 = Vector2.Dot(b, b);
                    // t0 and t1 are the second segment's start and end, expressed as fractions
                    // along the first segment. If the first segment has zero length they become
                    // NaN, and false is returned.
                    float t0 = Vector2.Dot(e, b) / sqrLen1;
                    float t1 = t0 + Vector2.Dot(d, b) / sqrLen1;

                    bool t0Within01 = (t0 >= 0) && (t0 <= 1);
                    bool t1Within01 = (t1 >= 0) && (t1 <= 1);

                    // The start of the second segment wins over its end. The point returned is an
                    // overlap endpoint, not a unique crossing.
                    if (t0Within01)
                    {
                        intersection = c;
                        return true;
                    }
                    else if (t1Within01)
                    {
                        intersection = c + d;
                        return true;
                    }
                    else if ((t0 < 0) != (t1 < 0))
                    {
                        // The second segment covers the whole first one.
                        intersection = a;
                        return true;
                    }
                    else
                    {
                        intersection = new Vector2();
                        return false;
                    }
                }
                // The segments are parallel but on different lines.
                intersection = new Vector2(0, 0);
                return false;
            }
        }

        public static bool IntersetLines(out Vector2 intersection,Segment a,Segment b) {
            return IntersectLines(out intersection, a.A, a.B, b.A, b.B);
        }


        /// <summary>
        /// The z component of the 3D cross product, positive when w is counter-clockwise from v.
        /// Example: (1,0) and (0,1) give 1.
        /// </summary>
        public static float Cross2D(Vector2 v, Vector2 w)
        {
            return (v.x * w.y - v.y*w.x);
        }


        public static float DotProduct2D(Vector2 a,Vector2 b) {
            return a.x*b.x + a.y*b.y;
        }

        /// <summary>
        /// Rotates pointLine - crossing by +90 degrees without normalizing, so the length equals
        /// the distance between the points. Only the sign of sign matters, and Mathf.Sign treats 0
        /// as positive.
        /// </summary>
        public static Vector2 GetPerpendicularDirection(Vector2 crossing, Vector2 pointLine, int sign)
        {
            Vector2 relative = pointLine - crossing;
            Vector2 perpendicular = new Vector2(-relative.y, relative.x);

            return perpendicular * Mathf.Sign(sign);
        }

        /// <summary>
        ///     Shortest distance between a point and a line.
        /// </summary>
        /// <param name="point">point</param>
        /// <param name="line0">line start</param>
        /// <param name="line1">line end</param>
        public static float DistanceBetweenPointAndLine(Vector2 point, Vector2 line0, Vector2 line1)
        {
            // Divides the area of the parallelogram by its base. Example: for the line (0,0)-(2,0)
            // and the point (1,3), area is -6, giving 6/2 = 3.
            Vector2 line = line1 - line0;
            float length = Mathf.Sqrt((line.y * line.y) + (line.x * line.x));

            if (length == 0f)
            {
                return Vector2.Distance(point, line0);
            }

            Vector2 lineToPoint = line0 - point;
            float area = (line.x * lineToPoint.y) - (lineToPoint.x * line.y);

            return Mathf.Abs(area) / length;
        }

        /// <summary>
        /// d is the length of the point's projection onto the unit direction, measured from line0.
        /// Values up to zero snap to line0, values past the length snap to line1, and the rest use
        /// the foot of the perpendicular. A zero-length segment normalizes to zero, so d is 0 and
        /// the distance to line0 is returned.
        /// </summary>
        public static float DistanceBetweenPointAndSegment(Vector2 point, Vector2 line0, Vector2 line1)
        {
            Vector2 v = line1 - line0;
            v.Normalize();
            float d = DotProduct2D(point, v) - DotProduct2D(line0, v);

            if (d <= 0)
                return Vector2.Distance(point, line0);

            if (d <= Vector2.Distance(line0, line1))
            {
                // intersecting normal between line and point
                Vector2 p = line0 + d * v; // p is computed in relative direction of line...
                return Vector2.Distance(point, p);
            }

            return Vector2.Distance(point, line1);
        }


        public static Vector2 RadianToVector2(float radian)
        {
            return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
        }
        public static Vector2 DegreeToVector2(float degree)
        {
            return RadianToVector2(degree * Mathf.Deg2Rad);
        }
 
        /// <summary>
        /// angle is in degrees, counter-clockwise from +x. Example: origin (0,0), 90 and 2 give
        /// (0,2).
        /// </summary>
        public static Vector2 ProjectPoint(Vector2 origin,float angle, float distance) {
            float rad = angle * Mathf.Deg2Rad;
            Vector2 direction = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
            return origin + (direction * distance);
        }
 


        /// <summary>
        /// start is the signed angle from +x to the direction from origin towards from, so adding
        /// half the from-to angle aims at the bisector.
        /// </summary>
        public static Vector2 ProjetMiddlePoint(Vector2 origin,Vector2 from, Vector2 to, float distance) {
            float angle = MathHelper.Bissectrix(origin, from, to);
            float start = MathHelper.Angle(Vector2.right, from - origin);
            return MathHelper.ProjectPoint(origin, start + angle, distance);
        }


        /// <summary>
        /// Only with integer precision
        /// </summary>
        public static bool PointIsOnSegment(Vector2 point, Vector2 seg0, Vector2 seg1) {
            // cross is the cross product, zero when the three points are collinear. float.Epsilon
            // is the smallest positive float, so anything but an exact zero fails.
            var cross = (point.y - seg0.y) * (seg1.x - seg0.x) - (point.x - seg0.x) * (seg1.y - seg0.y);
            if (Mathf.Abs(cross) > float.Epsilon) {
                return false;
            }
            // dot is the dot product of (point - seg0) with the segment vector. A negative value
            // lies before seg0, and a value above the squared length lies past seg1. Both
            // endpoints count as on the segment.
            var dot = (point.x - seg0.x) * (seg1.x - seg0.x) + (point.y - seg0.y) * (seg1.y - seg0.y);
            if (dot < 0) {
                return false;
            }
            var squaredLength = (seg1.x - seg0.x) * (seg1.x - seg0.x) + (seg1.y - seg0.y) * (seg1.y - seg0.y);
            if (dot > squaredLength) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clamping already puts an outside point on the boundary. The nearest-edge test then snaps
        /// it to the edge at distance zero, and ties go to top, bottom, left, then right. Example:
        /// a clamped (3,1) with left 0, right 10, top 0 and bottom 5 has deltas 3, 7, 1 and 4, so
        /// it returns (3,0).
        /// </summary>
        public static Vector2 ClosestPointToRect(Rect rect, Vector2 outsidePoint) {
            // Assume input point is outside the rectangle
            outsidePoint.x =  Mathf.Clamp(outsidePoint.x,rect.left,rect.right);
            outsidePoint.y =  Mathf.Clamp(outsidePoint.y, rect.top, rect.bottom);

           
     
            float deltaLeft = Mathf.Abs(outsidePoint.x - rect.left);
            float deltaRight = Mathf.Abs(outsidePoint.x - rect.right);
            float deltaTop = Mathf.Abs(outsidePoint.y - rect.top);
            float deltaBottom = Mathf.Abs(outsidePoint.y - rect.bottom);

            float min = Mathf.Min(deltaLeft, deltaRight, deltaTop, deltaBottom);

            if (min == deltaTop)
            {
                return new Vector2(outsidePoint.x, rect.top);
            }
            else if (min == deltaBottom)
            {
                return new Vector2(outsidePoint.x, rect.bottom);
            }
            else if (min == deltaLeft)
            {
                return new Vector2(rect.left, outsidePoint.y);
            }
            else
            {
                return new Vector2(rect.right, outsidePoint.y);
            }
        }
	}
}
