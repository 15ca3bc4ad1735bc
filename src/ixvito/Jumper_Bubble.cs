/*
 * Drives the bouncing bubble with simple ballistic physics. Each frame UpdateMovement applies
 * gravity and the current speeds to the local position. ReboundOnPlateform and ReboundOnWall set
 * new velocities and play squash animations on a pooled blast bubble that serves as the visual.
 * Init must run before any movement or rebound, because it fetches that visual and the animation
 * data. Clear hands them back, and Die explodes the visual so that isDead becomes true. Every size
 * and speed scales with the GameBoard cell size.
 */
using UnityEngine;
using CustomTools;
using CustomAnim;
using MyCollection;

namespace ixvito {
    public class Jumper_Bubble : MonoBehaviour {
        [Header("Game Specs")]
        [Range(0, 1)]
        [SerializeField]
        private float _radiusRatio;

        /// <summary>
        /// Multiplied by cellSize to give the upward speed, in units per second, that a platform
        /// rebound sets.
        /// </summary>
        [SerializeField]
        private float _yJumpSpeedRatio;

        /// <summary>
        /// Multiplied by cellSize and added to the vertical speed each second. Its sign alone
        /// decides which way the bubble is pulled.
        /// </summary>
        [SerializeField]
        private float _gravityRatio;

        /// <summary>
        /// Horizontal speed, in cells per second, reached when the bubble lands on the very edge of
        /// the platform.
        /// </summary>
        [SerializeField]
        private float _maxSpeed_x_Ratio;

        [Header("Sounds")]
        [SerializeField]
        private RefAudioClip _onPlateformSound;


        [Header("Animation")]
        [SerializeField]
        private AnimListConfig _bodyJump;

        [SerializeField]
        private AnimListConfig _eyesJump;

        [SerializeField]
        private AnimListConfig _bodyRebound;

        [SerializeField]
        private AnimListConfig _eyesRebound;


        /// <summary>
        /// Fetched from the AnimationManager on the first Init. Null means not fetched yet, or
        /// already released by Clear.
        /// </summary>
        private AnimListData _bodyJumpData;

        private AnimListData _eyesJumpData;

        private AnimListData _bodyReboundData;

        private AnimListData _eyesReboundData;

        /// <summary>
        /// Pooled visual. Null before Init and after Clear or Die, which is what isDead reports.
        /// </summary>
        private BubbleBlast _blast;

        /// <summary>
        /// Velocity in units per second, applied to the local position.
        /// </summary>
        private float _xSpeed;
        private float _ySpeed;


        public Vector2 size {
            get {
                return GameBoard.instance.cellSize * Vector2.one;
            }
        }

        public float radius {
            get {
                return _radiusRatio * GameBoard.instance.cellSize * 0.5f;
            }
        }


        public float xSpeed {
            get {
                return _xSpeed;
            }
        }

        float yJumpSpeed {
            get {
                return _yJumpSpeedRatio * GameBoard.instance.cellSize;
            }
        }

        float gravity {
            get {
                return _gravityRatio * GameBoard.instance.cellSize;
            }
        }

        float maxSpeed_x {
            get {
                return _maxSpeed_x_Ratio * GameBoard.instance.cellSize;
            }
        }

        public bool isDead {
            get {
                return _blast == null;
            }
        }


        /// <summary>
        /// Clear runs first, so a visual left over from an earlier round is released before a new
        /// one is requested. The velocity is reset, so the bubble starts at rest and only gravity
        /// moves it until the first rebound.
        /// </summary>
        public void Init() {
            Clear();

            _xSpeed = 0;
            _ySpeed = 0;

            // The four entries are fetched together and only when missing. Clear keeps them if
            // they are not marked used, and this Init then reuses them.
            if (_bodyJumpData == null) {
                _bodyJumpData = AnimationManager.instance.GetAnimListData(_bodyJump);
                _eyesJumpData = AnimationManager.instance.GetAnimListData(_eyesJump);
                _bodyReboundData = AnimationManager.instance.GetAnimListData(_bodyRebound);
                _eyesReboundData = AnimationManager.instance.GetAnimListData(_eyesRebound);
            }

            // Parented at the bubble's origin so the visual follows every position change.
            _blast = (BubbleBlast)BubbleLibrary.instance.GetAliveBubble(EBubbleType.Blast);
            _blast.transform.parent = transform;
            _blast.transform.localPosition = Vector3.zero;

            int skinId = PlayerPrefData.instance.SkinSelector_SelectedLife.val;

            // Sized to one full cell with the life skin stored in the player preferences. Its own
            // animations are then stopped, leaving only blinking, and its shadow is removed.
            _blast.CustomInit(skinId, GameBoard.instance.cellSize * Vector2.one);
            _blast.StopAnims();
            _blast.StartBlinkOnly();
            _blast.DisableShadow();

            // Scale is reset after the setup calls so the visual starts at its natural size.
            _blast.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Can be called again safely: each part does nothing once its reference is null. The
        /// animations on the visual are stopped before it is released, so no running animation
        /// keeps driving a returned object.
        /// </summary>
        public void Clear() {
            if (_blast != null) {
                _blast.bodyAnimComp.scale.Stop();
                _blast.eyesAnimComp.localPosition.y.Stop();

                _blast.Release();
                _blast = null;
            }

            // Only the body jump entry's used flag is checked, yet all four entries are released
            // and cleared together.
            if ((_bodyJumpData != null) && (_bodyJumpData.used)) {
                _bodyJumpData.Release();
                _eyesJumpData.Release();
                _bodyReboundData.Release();
                _eyesReboundData.Release();

                _bodyJumpData = null;
                _eyesJumpData = null;
                _bodyReboundData = null;
                _eyesReboundData = null;
            }
        }

        /// <summary>
        /// The speed is updated before the position, so the step uses the new vertical speed. For
        /// example, ySpeed 10, gravity -20 and dt 0.1 give ySpeed 8 and a move of 0.8.
        /// </summary>
        public void UpdateMovement() {
            float xmove = _xSpeed * Time.deltaTime;
            _ySpeed += gravity * Time.deltaTime;
            float ymove = _ySpeed * Time.deltaTime;

            Vector3 pos = transform.localPosition;
            pos.x += xmove;
            pos.y += ymove;
            transform.localPosition = pos;
        }

        /// <summary>
        /// xSpeedRatio runs from -1 to 1. A ratio of 0.5 with a maxSpeed_x of 300 gives 150. The
        /// vertical speed is replaced, not added to, so every rebound rises the same way whatever
        /// the falling speed was.
        /// </summary>
        public void ReboundOnPlateform(float xSpeedRatio) {
            _xSpeed = xSpeedRatio * maxSpeed_x;
            _ySpeed = yJumpSpeed;

            _blast.bodyAnimComp.scale.StartAnimList(_bodyJumpData, null);
            _blast.eyesAnimComp.localPosition.y.StartAnimList(_eyesJumpData, null);


            SoundEventManager.I.PlayLocked(_onPlateformSound, 0, null);
        }

        /// <summary>
        /// Only the horizontal direction flips. The vertical speed keeps its value, so the arc
        /// carries on.
        /// </summary>
        public void ReboundOnWall() {
            _xSpeed = -_xSpeed;

            _blast.bodyAnimComp.scale.StartAnimList(_bodyReboundData, null);
            _blast.eyesAnimComp.localPosition.y.StartAnimList(_eyesReboundData, null);
        }

        public void Die() {
            if (_blast == null) {
                return;
            }
            // simulate multi hit to explode in multiple parts
            _blast.OnHitFromTouch();
            _blast.OnHitFromTouch();
            _blast.OnHitFromTouch();
            _blast.OnHitFromTouch();

            // Released right after the hits and then nulled, so isDead turns true and the Player's
            // collision checks skip the bubble from now on.
            _blast.Release();

            _blast = null;

        }

        /// <summary>
        /// Shows the same radius that Jumper_Player uses for every collision test.
        /// </summary>
        void OnDrawGizmos() {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(transform.position, radius);
        }
    }
}
