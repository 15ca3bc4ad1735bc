/*
 * Splits a polygon, using only its x and y coordinates, into triangles by ear clipping and returns
 * the vertex indices in groups of three. The vertex order is first made counter-clockwise. The
 * loop then walks consecutive corner triples, cuts off any convex corner with no other vertex
 * inside it, and removes that corner's middle vertex until only three vertices remain.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Triangulator {
    #region Interface

    /// <summary>
    /// Fewer than three points give an empty array. Unless reverseOrder is set, the flat list is
    /// reversed before it is returned, which also flips each triangle's winding.
    /// </summary>
    public static int[] Triangulate(Vector3[] points, bool reverseOrder = false) {
        List<int> indices = new List<int>();

        int n = points.Length;
        if (n < 3)
            return indices.ToArray();

        int[] V = new int[n];
        // A positive signed area means counter-clockwise order, so the indices are kept; otherwise
        // they are read backwards, so V is always counter-clockwise.
        if (Area(points) > 0) {
            for (int i = 0; i < n; i++)
                V[i] = i;
        } else {
            for (int i = 0; i < n; i++)
                V[i] = (n - 1) - i;
        }

        int nv = n;
        // count limits how many triples can fail in a row; if 2 * nv attempts find no ear, the
        // triangles found so far are returned.
        int count = 2 * nv;
        int v = 0;
        for (int m = nv - 1; nv > 2; ) {
            if ((count--) <= 0) {
                if (!reverseOrder)
                    indices.Reverse();
                return indices.ToArray();
            }

            int u = m;
            if (nv <= u)
                u = 0;
            m = u + 1;
            if (nv <= m)
                m = 0;
            int w = m + 1;
            if (nv <= w)
                w = 0;

            if (Snip(u, m, w, nv, V, points)) {
                int a, b, c, s, t;
                a = V[u];
                b = V[m];
                c = V[w];
                indices.Add(a); indices.Add(b); indices.Add(c);
                v++;
                // Shifts the later entries left to drop the clipped middle vertex, and the attempt
                // budget is then reset for the smaller polygon.
                for (s = m, t = m + 1; t < nv; s++, t++)
                    V[s] = V[t];
                nv--;
                count = 2 * nv;
            }
        }

        if (!reverseOrder)
            indices.Reverse();
        return indices.ToArray();
    }
    #endregion

    #region Utils

    /// <summary>
    /// Shoelace formula over x and y; z is ignored.
    /// </summary>
    private static float Area(Vector3[] points) {
        int n = points.Length;
        float A = 0.0f;
        for (int p = n - 1, q = 0; q < n; p = q++) {
            Vector3 pval = points[p];
            Vector3 qval = points[q];
            A += pval.x * qval.y - qval.x * pval.y;
        }
        return (A * 0.5f);
    }

    private static bool Snip(int u, int v, int w, int n, int[] V, Vector3[] points) {
        int p;
        Vector3 A = points[V[u]], B = points[V[v]], C = points[V[w]];
        // A cross product below epsilon means the corner at B is reflex or its three points lie on
        // a line, so it can't be an ear.
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return false;
        for (p = 0; p < n; p++) {
            if ((p == u) || (p == v) || (p == w))
                continue;
            Vector3 P = points[V[p]];
            if (InsideTriangle(A, B, C, P))
                return false;
        }
        return true;
    }

    private static bool InsideTriangle(Vector3 A, Vector3 B, Vector3 C, Vector3 P) {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;

        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;
        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;

        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;

        // When all three cross products are non-negative, P lies inside or on an edge of the
        // counter-clockwise triangle, so a vertex that only touches the candidate ear also blocks
        // it.
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
    #endregion
}
