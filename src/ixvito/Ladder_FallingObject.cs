/*
 * Holds one falling obstacle: it moves straight down at a speed scaled by the caller's difficulty.
 * It tests hits as a circle centred on its position, with a radius that is a fraction of the
 * renderer width.
 */
using UnityEngine;

namespace ixvito
{
    public class Ladder_FallingObject : MonoBehaviour
    {
        [SerializeField]
        float _fallingSpeed;
        [SerializeField]
        MyRenderer _renderer;
        [Range(0f, 1f)]
        [SerializeField]
        float _radiusRatio;

        /// <summary>
        /// Top edge used for the off-screen test: the position's y plus the renderer height.
        /// </summary>
        public float yMax
        {
            get
            {
                return transform.position.y + _renderer.Size.y;
            }
        }

        public void Init(Vector2 size)
        {
            _renderer.Size = size;
        }

        /// <summary>
        /// Moves down by dt × difficulty × _fallingSpeed. With dt 0.02, difficulty 6 and speed 1,
        /// that is 0.12 units.
        /// </summary>
        public void Actualize(float dt, float difficulty)
        {
            Vector3 pos = transform.position;
            pos.y -= dt * difficulty * _fallingSpeed;
            transform.position = pos;
        }

        /// <summary>
        /// Circle-to-circle test. There is a hit when the centre distance is below the sum of the
        /// player radius and _radiusRatio × width.
        /// </summary>
        public bool Collide(Vector2 pos, float radius)
        {
            float dist = Vector2.Distance(transform.position, pos);
            return dist < radius + _radiusRatio * _renderer.Size.x;
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(transform.position, _radiusRatio * _renderer.Size.x);
        }
    }
}
