/*
 * A pooled bomb that sizes itself to one board cell when taken from the pool. It stays still after
 * Init and moves vertically at a cell-scaled speed once StartFalling is called, which also plays a
 * falling sound.
 */
using UnityEngine;
using CustomTools;
using MemoryManagement;

namespace ixvito
{
    public class Jumper_Bomb : UnityPoolObject
    {
        #region Editor
        [SerializeField] private float _aspectRatio;
        [Range(0, 1)] [SerializeField] private float _colliderRatio;
        [SerializeField] private MyRenderer _renderer;
        [SerializeField] private float _ySpeedRatio;
        [SerializeField] private RefAudioClip _fallingSound;
        #endregion
        private bool _start;
        #region Getters/Setters
        public Vector2 rendererSize {
            get { return _renderer.Size; }
        }
        public float radius {
            // Half the rendered height, scaled by _colliderRatio; it is also drawn as a green wire
            // gizmo.
            get { return _renderer.Size.y * 0.5f * _colliderRatio; }
        }
        private float ySpeed {
            get { return _ySpeedRatio * MonoSingleton<GameBoard>.instance.cellSize; }
        }
        #endregion
        protected internal override void OnPreUsing() {
            float width = MonoSingleton<GameBoard>.instance.cellSize;
            // Width is one cell and height keeps the aspect ratio; e.g. cellSize 1 and
            // _aspectRatio 0.5 give a 1 by 2 renderer.
            float height = width / _aspectRatio;
            _renderer.Size = new Vector2(width, height);
            base.OnPreUsing();
        }
        /// <summary>
        /// Inits.
        /// </summary>
        public void Init() {
            _start = false;
        }
        /// <summary>
        /// Starts falling.
        /// </summary>
        public void StartFalling() {
            _start = true;
            SoundEventManager.I.PlayLocked(_fallingSound);
        }
        /// <summary>
        /// Actualization.
        /// </summary>
        public void Actualize() {
            if (!_start) return;
            float dy = ySpeed * Time.deltaTime;
            // The sign of _ySpeedRatio sets the direction, and the spawner releases bombs once
            // they are fully below the window.
            transform.position += new Vector3(0, dy, 0);
        }
        private void OnDrawGizmos() {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, radius);
        }
    }
}
