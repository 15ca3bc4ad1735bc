// Stand-in for the Unity engine UI mesh effects (UnityEngine.UI): UIVertex, VertexHelper (a vertex
// and triangle index store), BaseMeshEffect, Shadow and Outline.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> _vertices = new List<UIVertex>();
        private readonly List<int> _indices = new List<int>();

        public void Clear()
        {
            _vertices.Clear();
            _indices.Clear();
        }

        // Writes one vertex per triangle corner, in index order.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in _indices)
            {
                stream.Add(_vertices[i]);
            }
        }

        // Replaces the contents with the stream, every three vertices forming a triangle.
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            Clear();
            _vertices.AddRange(verts);
            for (int i = 0; i < verts.Count; i++)
            {
                _indices.Add(i);
            }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] private Color _effectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return _effectColor; }
            set { _effectColor = value; }
        }

        // The shadow copies of the vertices would only be drawn; the stand-in adds none.
        public override void ModifyMesh(VertexHelper vh)
        {
        }
    }

    public class Outline : Shadow
    {
    }
}
