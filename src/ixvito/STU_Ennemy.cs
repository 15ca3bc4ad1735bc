/*
 * A pooled enemy that falls down the game window while swaying sideways on a sine wave. The
 * manager calls PreInitRender to size it from the window width, positions it, then calls Init to
 * set speed, life and its life bar. Actualize moves it each frame and keeps the bar on it.
 * TakeDamage lowers life, flashes a damage colour and reports death, and Die spawns a particle.
 * MakeHimHappy swaps the texture and loops a dance, and OnRelease returns the bar to its pool and
 * stops running animations.
 */
using CustomAnim;
using CustomTools;
using UnityEngine;
using UnityEngine.UI;
using MemoryManagement;

namespace ixvito
{
    public class STU_Ennemy : UnityPoolObject
    {
        #region Editor

        [SerializeField] [Range(0, 1)] private float _baseSizeRatio;
        [SerializeField] private float _offsetLifeBarRatio;

        [SerializeField] [Range(0, 1)] private float _colliderSizeRatio = 0.8f;
        [SerializeField] private float _particleSizeRatio = 0.5f;

        [SerializeField] private MyRenderer _body;
        [SerializeField] private MyRenderer _eyes;

        [SerializeField] private Color _baseColor;
        [SerializeField] private Color _damagedColor;

        [SerializeField] private float _durationIn;
        [SerializeField] private float _durationOut;
        [SerializeField] private AnimationCurve _curve;

        [SerializeField] private RendererColorAnim _colorAnim;

        [SerializeField] private Texture2D _baseTexture;
        [SerializeField] private Texture2D _happyTexture;
        [SerializeField] private AnimConfig _happyDance;
        [SerializeField] private AnimComponent2D _anim;

        [SerializeField] private ParticleSystem _deathParticle;

        #endregion

        #region Fields

        private STU_LifeBar _lifeBar;

        private float _startX;

        private float _speed;
        private Vector3 _direction;

        private int _life;

        /// <summary>
        /// Collision radius set by PreInitRender.
        /// </summary>
        private float _radius;

        private float _amplitude;
        /// <summary>
        /// Sway phase; Init sets it to π/2, where sin(5·π/2) = 1, so the first frames place the
        /// enemy about one amplitude right of _startX.
        /// </summary>
        private float _sinusTime;

        #endregion

        #region Getters / Setters

        public Vector2 Size { get { return _body.Size; } }

        #endregion

        #region API

        /// <summary>
        /// Size comes from the window width; a width of 10 and a ratio of 0.1 give a 1 by 1 body
        /// and, at a collider ratio of 0.8, a radius of 0.4.
        /// </summary>
        public void PreInitRender()
        {
            float size = _baseSizeRatio * GameBoard.instance.gameWindow.size.x;

            _body.Size = Vector2.one * size;
            _eyes.Size = Vector2.one * size;

            _radius = size * 0.5f * _colliderSizeRatio;

            _body.Texture = _baseTexture;
            _anim.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Must follow PreInitRender and positioning: the bar uses _body.Size, and lifting the
        /// object by half its height turns the spawn point into its bottom edge.
        /// </summary>
        public void Init(float speed, Vector2 direction, int life, STU_LifeBar lifeBar)
        {
            _sinusTime = Mathf.PI / 2f;

            _speed = speed;
            _direction = direction;
            _life = life;

            _lifeBar = lifeBar;
            float yOffset = _offsetLifeBarRatio * _body.Size.y;
            _lifeBar.Init(_life, _body.Size, yOffset);
            _lifeBar.transform.position = transform.position;

            _colorAnim.color.value = _baseColor;

            Vector3 position = transform.position;
            position.y += _body.Size.y / 2;
            transform.position = position;

            InitMove();
        }

        /// <summary>
        /// The life bar gets the same depth plus its own offset.
        /// </summary>
        public void SetDepth(int depth)
        {
            Vector3 position = transform.position;
            position.z = depth;
            transform.position = position;

            _lifeBar.SetDepth(depth);
        }

        public override void OnRelease()
        {
            base.OnRelease();

            _lifeBar.Release();
            _colorAnim.color.Stop(false);
            _anim.localPosition.y.Stop(false);
        }

        /// <summary>
        /// Limits the sway so it stays within the space beside the enemy; for a window from 0 to
        /// 10, a start x of 3 and a width of 1, left is 2 and right is 6, so the amplitude is
        /// random in 0.01..1.
        /// </summary>
        private void InitMove()
        {
            _startX = transform.position.x;

            Rect window = GameBoard.instance.gameWindow;
            float left = Mathf.Abs(_startX - window.min.x - Size.x);
            float right = Mathf.Abs(window.max.x - _startX - Size.x);

            float min = Mathf.Min(left, right);

            _amplitude = Random.Range(0.01f, min * 0.5f);
        }

        /// <summary>
        /// y advances by direction times speed times Time.deltaTime, while x is recomputed from
        /// _startX each frame, so only y accumulates.
        /// </summary>
        public void Actualize(float dt)
        {
            _sinusTime += dt;

            Vector3 position = transform.position + _direction * Time.deltaTime * _speed;
            position.x = _startX + Mathf.Sin(_sinusTime * 5) * _amplitude;
            transform.position = position;
            _lifeBar.transform.position = transform.position;
        }

        /// <summary>
        /// Circle test: the enemy and the other circle overlap when their centres are closer than
        /// the sum of their radii; z is dropped by the Vector2 conversion.
        /// </summary>
        public bool Collide(Vector2 center, float radius)
        {
            float distance = Vector2.Distance(center, transform.position);

            return distance < radius + _radius;
        }

        /// <summary>
        /// Returns true once life is zero or below, so the caller decides when to call Die.
        /// </summary>
        public bool TakeDamage(int damage)
        {
            _life -= damage;
            _lifeBar.SetLife(_life);

            StartDamagedColor();

            return _life <= 0;
        }

        public void Die()
        {
            GameObject particle = CFX_SpawnSystem.GetNextObject(_deathParticle.gameObject, true);
            ParticleSystem system = particle.GetComponent<ParticleSystem>();
            system.transform.localScale = _body.Size.x * _particleSizeRatio * Vector3.one;

            Vector3 position = transform.position;
            position.z = ParticleScaler.instance.particleDepth;
            system.transform.position = position;
        }

        /// <summary>
        /// Stopping first restarts the flash on each hit; the colour step into the damage colour
        /// chains into the return to the base colour.
        /// </summary>
        private void StartDamagedColor()
        {
            _colorAnim.color.Stop(false);
            _colorAnim.color.ContinueAnim(_baseColor, _damagedColor, _durationIn, 0, StartReturnToBaseColor);
        }

        private void StartReturnToBaseColor()
        {
            _colorAnim.color.ContinueAnim(_damagedColor, _baseColor, _durationOut, 0);
        }

        public void MakeHimHappy()
        {
            _body.Texture = _happyTexture;
            Dance();
        }

        /// <summary>
        /// Passes itself as the end callback, so the dance repeats until OnRelease stops it.
        /// </summary>
        private void Dance()
        {
            _anim.localPosition.y.StartAnim(_happyDance, 0, Dance);
        }

        #endregion
    }
}
