/*
 * A pooled collectible sprite used by mini games. Init sizes the renderer and a world-space
 * rectangle collider centred on the object, and Move shifts both so the rectangle follows the
 * transform. Gain spawns the named particle at the particle depth and plays the coin manager's
 * gain sound. Subclasses add animation and gain effects through StartAnim and OnGain.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class MiniGameMoney : MemoryManagement.UnityPoolObject
    {
        #region Editor

        [SerializeField] protected MyRenderer _renderer;
        [SerializeField] [Range(0,1)] private float _radiusRatio;
        [SerializeField] private string _particleName = "stars";
        [SerializeField] private float _particleSizeRatio = 0.5f;

        #endregion

        #region Fields

        /// <summary>
        /// World-space box that only Init and Move update; moving the transform any other way
        /// leaves it at its old centre.
        /// </summary>
        Rect _collider;

        #endregion

        #region Getters / Setters

        public Rect bounds { get { return _collider; } }

        /// <summary>
        /// Half the rendered width, scaled by the ratio; a width of 2 and a ratio of 0.8 give a
        /// radius of 0.8.
        /// </summary>
        public float radius { get { return _renderer.Size.x * _radiusRatio * 0.5f; } }

        #endregion

        #region API

        public void Init(Vector2 size)
        {
            _renderer.Size = size;
            _collider.size = size;
            _collider.center = transform.position;

            StartAnim();
        }

        protected virtual void StartAnim()
        {
            
        }

        /// <summary>
        /// OnGain runs before the particle is placed. The particle's scale is the renderer width
        /// times the ratio, so a width of 2 at 0.5 gives a scale of 1.
        /// </summary>
        public void Gain()
        {
            OnGain();
            ParticleBox box = ParticleManager.instance.GetFreeParticle(_particleName);
            Vector3 position = transform.position;
            position.z = ParticleScaler.instance.particleDepth;
            box.transform.position = position;
            box.transform.localScale = _renderer.Size.x * Vector3.one * _particleSizeRatio;

            SoundEventManager.I.PlayLocked(MiniGameCoinManager.instance.gainSound, 0);
        }

        protected virtual void OnGain()
        {
            
        }

        public void Move(float x, float y)
        {
            Vector3 position = transform.position;
            position.x += x;
            position.y += y;

            transform.position = position;
            _collider.center = position;
        }

        #endregion

        #region In Game

        /// <summary>
        /// Builds a fresh rectangle from the current transform instead of using _collider, so the
        /// test matches where the sprite actually is.
        /// </summary>
        public bool IsInsideWindow()
        {
            Rect collider = new Rect();
            collider.size = _renderer.Size;
            collider.center = transform.position;

            return GameBoard.instance.IsInGameWindow(collider);
        }

        #endregion

        #region Gizmos

        void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(_collider.center, radius);
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(_collider.center, _collider.size);
        }

        #endregion
    }
}
