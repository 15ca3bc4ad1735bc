/*
 * Pooled projectile that moves in a straight line at a fixed speed: Init sets its direction and
 * sizes it from the game window width, and each Actualize advances it by direction times speed
 * times dt.
 */
using UnityEngine;
using MyCollection;
using MemoryManagement;

using CustomAnim;
using CustomTools;
namespace ixvito
{
    public class STU_Projectile : UnityPoolObject
    {
        [SerializeField]
        private float _speed;
        [SerializeField]
        private MyRenderer  _renderer;
        [SerializeField]
        [Range(0, 1)]
        private float _sizeRatio;

        public Vector2 renderSize
        {
            get
            {
                return _renderer.Size;
            }
        }
        public float radius
        {
            get
            {
                return _radius;
            }
        }
        private float _radius;
        private Vector3 _direction;
        public void Init(Vector2 direction)
        {
            _direction = direction;
            float t_newSize = _sizeRatio * MonoSingleton<GameBoard>.instance.gameWindow.size.x;
            _renderer.Size = Vector2.one * t_newSize;
            // The collision radius is half the rendered side; a ratio of 0.05 on a width of 20
            // gives a side of 1 and a radius of 0.5.
            _radius = t_newSize * 0.5f;
        }
        public void Actualize(float dt)
        {
            transform.position += _direction * _speed * dt;
        }
	}
}
