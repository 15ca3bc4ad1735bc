/*
 * A pooled spike obstacle sized from the cell width each time it is taken from the pool. Its
 * collider keeps the full rendered width but only a share of the height, centered on the world
 * position. Jumper_Player tests the bubble against that rectangle.
 */
using UnityEngine;
using CustomTools;
using MemoryManagement;

namespace ixvito {
    public class Jumper_Spike : UnityPoolObject {
        [SerializeField]
        private MyRenderer _renderer;
        [SerializeField]
        private float _widthRatio;
        [SerializeField]
        private float _aspectRatio;
        [SerializeField]
        private float _yColliderRatio;

        public Vector2 rendererSize {
            get {
                return _renderer.Size;
            }
        }

        /// <summary>
        /// A renderer of 100 by 50 with _yColliderRatio 0.6 gives 100 by 30. The rectangle ignores
        /// rotation, and a 180-degree turn about z leaves a centered rectangle's extent unchanged.
        /// </summary>
        public Rect collider {
            get {
                Rect rect = new Rect();
                Vector2 rendererSize = _renderer.Size;
                rendererSize.y *= _yColliderRatio;
                rect.size = rendererSize;
                rect.center = transform.position;

                return rect;
            }
        }

        /// <summary>
        /// Width is a fraction of a cell, and height is width divided by the aspect ratio.
        /// </summary>
        internal protected override void OnPreUsing() {
            float width = _widthRatio * GameBoard.instance.cellSize;
            float height = width / _aspectRatio;
            _renderer.Size = new Vector2(width, height);

            base.OnPreUsing();
        }

        public void Init() {

        }

        void OnDrawGizmos() {
            Gizmos.color = Color.green;
            Rect coll = collider;
            Gizmos.DrawWireCube(coll.center, coll.size);
        }
    }
}
