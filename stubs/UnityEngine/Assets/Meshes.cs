// Stand-in for the Unity engine (UnityEngine): Mesh and MeshFilter. A mesh keeps real vertex data
// (copied in and out as Unity does) and computes its bounds and normals; nothing is drawn.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        Vector3[] _normals = new Vector3[0];
        Vector2[] _uv = new Vector2[0];
        Color[] _colors = new Color[0];
        int[] _triangles = new int[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])_normals.Clone(); }
            set { _normals = (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])_uv.Clone(); }
            set { _uv = (Vector2[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])_colors.Clone(); }
            set { _colors = (Color[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])_triangles.Clone(); }
            set { _triangles = (int[])value.Clone(); }
        }

        public Bounds bounds { get; private set; }

        /// <summary>
        /// keepVertexLayout is ignored here because the stub keeps no vertex layout; in Unity it
        /// decides whether the attribute format is kept.
        /// </summary>
        public void Clear(bool keepVertexLayout = true)
        {
            _vertices = new Vector3[0];
            _normals = new Vector3[0];
            _uv = new Vector2[0];
            _colors = new Color[0];
            _triangles = new int[0];
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = _vertices[0];
            Vector3 max = _vertices[0];
            for (int i = 1; i < _vertices.Length; i++)
            {
                min = Vector3.Min(min, _vertices[i]);
                max = Vector3.Max(max, _vertices[i]);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            Vector3[] normals = new Vector3[_vertices.Length];
            for (int i = 0; i + 2 < _triangles.Length; i += 3)
            {
                int a = _triangles[i];
                int b = _triangles[i + 1];
                int c = _triangles[i + 2];
                Vector3 normal = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
                normals[a] += normal;
                normals[b] += normal;
                normals[c] += normal;
            }
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i].Normalize();
            }
            _normals = normals;
        }

        /// <summary>
        /// The body is empty in this stub, so vertex and index order stay as set; Unity's Optimize
        /// may reorder them for rendering.
        /// </summary>
        public void Optimize()
        {
        }

        internal Mesh Copy()
        {
            // The arrays are never written in place, so the copy can share them.
            return new Mesh
            {
                name = name + " Instance",
                _vertices = _vertices,
                _normals = _normals,
                _uv = _uv,
                _colors = _colors,
                _triangles = _triangles,
                bounds = bounds
            };
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh _sharedMesh;
        [NonSerialized] private Mesh _ownMesh;

        public Mesh sharedMesh
        {
            get { return _sharedMesh; }
            set { _sharedMesh = value; }
        }

        // As in Unity: the first read makes a copy of the shared mesh (or a new mesh) owned by this filter.
        public Mesh mesh
        {
            get
            {
                if (_sharedMesh == null || !ReferenceEquals(_sharedMesh, _ownMesh))
                {
                    _ownMesh = _sharedMesh == null ? new Mesh() : _sharedMesh.Copy();
                    _sharedMesh = _ownMesh;
                }
                return _sharedMesh;
            }
            set { _sharedMesh = value; }
        }
    }
}
