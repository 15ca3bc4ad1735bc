/*
 * Runs the player bubble of a flappy-style minigame: vertical motion from a speed and an
 * acceleration that are both scaled by the game height, a square collider and a circle radius for
 * hit tests, and a pooled blast bubble as the visual. Init must run before Jump, Actualize or
 * Fall, because it sets the game height, the anim data and the blast bubble. Clear hands those
 * resources back. Each fixed step, Actualize integrates the motion and drags the collider along
 * with the transform. Fall is the simpler motion used after a crash.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;
using MyCollection;


namespace ixvito
{
    public class FlappyBubble : MonoBehaviour
    {
        [Header("Debug")]
        [SerializeField] bool _collisionEnable = true;
        [SerializeField] bool _physicEnable = true;

        [Header("Game Specs")]
        [SerializeField] float _rectSizeRatio;
        [SerializeField] float _jumpAccelerationRatio;
        [SerializeField] float _startJumpSpeedRatio;
        [SerializeField] float _decelerationRatio;
        [SerializeField] float _speedMinRatio;
        /// <summary>
        /// Scales half the bubble side to give the collision circle radius.
        /// </summary>
        [SerializeField] float _radiusRatio;
        [Header("Anims")]
        [SerializeField] AnimListConfig _eyesAnimListConfig;
        [SerializeField] AnimListConfig _bodyAnimListConfig;
        [Header("Sounds")]
        [SerializeField] RefAudioClip _jumpSound;



        BubbleBlast _blast;
        AnimListData _bodyData;
        AnimListData _eyesData;

        /// <summary>
        /// Acceleration and speed are in world units per second along y, and Init resets both to
        /// zero.
        /// </summary>
        float _acceleration;
        float _speed;

        /// <summary>
        /// World-space square centred on the bubble; Actualize re-centres it after every move.
        /// </summary>
        Rect _collider;
        float _radius;
        float _gameHeight;



        public Rect collider { get { return _collider; } }
        public float radius { get { return _radius; } }
        public bool collisionEnable { get { return _collisionEnable; } }
        /// <summary>
        /// These ratios are multiplied by _gameHeight, so they stay zero until Init sets it; for
        /// example a ratio of 0.5 with a height of 10 gives 5 units per second.
        /// </summary>
        float jumpAcceleration { get { return _jumpAccelerationRatio * _gameHeight; } }
        float startJumpSpeed { get { return _startJumpSpeedRatio * _gameHeight; } }
        float deceleration { get { return _decelerationRatio * _gameHeight; } }
        float minSpeed { get { return _speedMinRatio * _gameHeight; } }



        public void Init(Vector2 position, float gameHeight)
        {
            // Clearing first means a second Init returns the previous anim data and blast bubble
            // before taking new ones.
            Clear();

            // Anim data is fetched only when missing; Clear nulls it once it has been released.
            if (_bodyData == null)
            {
                _bodyData = AnimationManager.instance.GetAnimListData(_bodyAnimListConfig);
            }

            if (_eyesData == null)
            {
                _eyesData = AnimationManager.instance.GetAnimListData(_eyesAnimListConfig);
            }

            _acceleration = 0;
            _speed = 0;

            _gameHeight = gameHeight;

            // Only x and y come from the argument, and the bubble keeps its current z depth.
            Vector3 posZ = position;
            posZ.z = transform.position.z;
            transform.position = posZ;

            // Example: ratio 0.8, window height 10 and 8 columns give a side of 1 and a radius of
            // _radiusRatio * 0.5.
            float size = _rectSizeRatio * GameBoard.instance.gameWindow.size.y / GameBoard.instance.columns;
            Vector2 bubbleSize = Vector2.one * size;
            Vector2 c = bubbleSize / 2;
            _collider = new Rect(position - c, bubbleSize);
            _radius = _radiusRatio * size / 2;

            // The cast relies on the library returning a BubbleBlast for the Blast type; the
            // bubble is parented so it follows this object.
            _blast = (BubbleBlast)BubbleLibrary.instance.GetAliveBubble(EBubbleType.Blast);
            _blast.transform.parent = transform;
            _blast.transform.localPosition = Vector3.zero;

            // The skin comes from the player's saved life-skin selection.
            int skin = PlayerPrefData.instance.SkinSelector_SelectedLife.val;
            _blast.CustomInit(skin, bubbleSize);
            _blast.StopAnims();
            _blast.StartBlinkOnly();
            _blast.DisableShadow();
            _blast.transform.localScale = Vector3.one;
        }

        public void Clear()
        {
            // Eyes data is released together with body data, on the assumption that both were
            // obtained together in Init.
            if (_bodyData != null && _bodyData.used)
            {
                _bodyData.Release();
                _eyesData.Release();

                _bodyData = null;
                _eyesData = null;
            }

            if (_blast != null)
            {
                // Running scale and eye animations are stopped before the bubble goes back to the
                // library.
                _blast.bodyAnimComp.scale.Stop(false);
                _blast.eyesAnimComp.localPosition.y.Stop(false);
                _blast.Release();
                _blast = null;
            }
        }

        public void Jump()
        {
            if (!_physicEnable)
            {
                return;
            }

            // While falling, a jump resets speed to startJumpSpeed and applies full upward
            // acceleration. While rising it boosts instead: with startJumpSpeed 5, a speed of 2
            // becomes 7.5, a speed of 6 becomes 8.5, and acceleration becomes minus half of
            // jumpAcceleration.
            if (_speed < 0)
            {
                _speed = startJumpSpeed;
                _acceleration = jumpAcceleration;
            }
            else
            {
                if (_speed < startJumpSpeed)
                {
                    _speed = startJumpSpeed * 1.5f;
                }
                else
                {
                    _speed += startJumpSpeed * 0.5f;
                }

                _acceleration = -jumpAcceleration * 0.5f;
            }
            
            // Every accepted jump replays the eye and body animation lists and the jump sound.
            _blast.eyesAnimComp.localPosition.y.StartAnimList(_eyesData);
            _blast.bodyAnimComp.scale.StartAnimList(_bodyData);
            SoundEventManager.I.PlayLocked(_jumpSound);
        }

        public void Fall(float dt)
        {
            if (!_physicEnable)
            {
                return;
            }

            // Moves at the constant minSpeed with no acceleration, so it is used for the
            // post-crash drop.
            Vector3 pos = transform.localPosition;
            pos.y += minSpeed * dt;
            transform.position = pos;
        }

        public void Actualize(float dt)
        {
            if (!_physicEnable)
            {
                return;
            }

            // Acceleration loses deceleration per second, so the lift after a jump fades and turns
            // into a pull; for example a deceleration of 20 at dt 0.02 removes 0.4 per step.
            _acceleration -= deceleration * dt;
            _speed += _acceleration * dt;

            // Speed never goes below minSpeed, which caps the fall rate.
            if (_speed < minSpeed)
            {
                _speed = minSpeed;
            }

            Vector3 pos = transform.localPosition;
            pos.y += _speed * dt;
            transform.position = pos;

            // The collider's min corner is set to half its size below and left of the new
            // position.
            Vector2 c = _collider.size / 2;
            _collider.position = transform.position - new Vector3(c.x, c.y);
        }

        /// <summary>
        /// The editor gizmos show the collision circle and the square collider.
        /// </summary>
        void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(_collider.center, _radius);

            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(_collider.center, _collider.size);
        }

    }
}
