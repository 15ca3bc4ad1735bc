/*
 * Drives the player's bubble in a vertical shooter minigame. Init sizes the bubble from the game
 * window width, borrows a blast bubble from the shared library as its visual, and places it near
 * the bottom of the window. Each frame, Actualize moves the bubble by a relative drag while the
 * primary mouse button is held. It also fires projectiles through the projectile manager on a
 * fixed reload, cycling through the fire outputs, and collects every coin it overlaps. Init must
 * run before Actualize, since it fills _size, the bubble and the fire timer. Die and Clear both
 * return the bubble and null it, so a second call leaves it untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using MyCollection;
using MemoryManagement;

using CustomAnim;
using CustomTools;

namespace ixvito
{
	public class STU_Player : MonoBehaviour
	{
        [SerializeField]
        private STU_ProjectileManager   _projectileManager;
        /// <summary>
        /// Fraction of the game window width used as the bubble's side length; with a width of 10
        /// and a ratio of 0.1, the bubble is 1 unit wide.
        /// </summary>
        [SerializeField]
        [Range(0, 1)]
        private float _sizeRatio;
        /// <summary>
        /// Shrinks the collision circle relative to the visual, so a coin must overlap the bubble a
        /// little before it is taken.
        /// </summary>
        [SerializeField]
        [Range(0, 1)]
        private float _colliderRatio = 0.8f;
        /// <summary>
        /// World z applied whenever a drag moves the player; Init leaves z at 0 because it starts
        /// from the window's 2D center.
        /// </summary>
        [SerializeField]
        private float _depth;
        /// <summary>
        /// Seconds between shots; 0 turns firing off entirely.
        /// </summary>
        [SerializeField]
        private float _fireReload;
        [SerializeField]
        private List<STU_FireOutput> _fireOutputs = new List<STU_FireOutput>();

        /// <summary>
        /// Start height as a fraction of the window height, measured up from the window's bottom
        /// edge.
        /// </summary>
        [SerializeField]
        [Range(0, 1)]
        private float _yStartPosRatio = 0.2f;

        private BubbleBlast _bubble;
        private float       _endZoneY;
        /// <summary>
        /// True while a drag is in progress; it is cleared on any frame the button is up, so the
        /// next press records new origins.
        /// </summary>
        private bool _wasPressed;
        /// <summary>
        /// Cursor world position and player position captured on the first frame of the current
        /// drag.
        /// </summary>
        private Vector3 _originPressure;
        private Vector3 _originPosition;
        /// <summary>
        /// Next fire output to shoot from; wraps to 0 after the last one.
        /// </summary>
        private int     _lastFireOutputIndex;
        /// <summary>
        /// Time of the most recent scheduled shot; -1 means no shot yet, so the first HandleFire
        /// fires at once.
        /// </summary>
        private float   _lastFireTime;
        private Vector2 _size;

        public float radius
        {
            get
            {
                // A 1-unit bubble with the default ratio of 0.8 gives 1 / 2 * 0.8 = 0.4.
                return _size.x / 2 * _colliderRatio;
            }
        }

        public void Init()
        {
            // Releases any bubble left from a previous round before borrowing a new one.
            Clear();
            _wasPressed = false;
            _lastFireOutputIndex = 0;

            float t_newSize = _sizeRatio * MonoSingleton<GameBoard>.instance.gameWindow.size.x;

            _size = Vector2.one * t_newSize;
            _bubble = (BubbleBlast)MonoSingleton<BubbleLibrary>.instance.GetAliveBubble(EBubbleType.Blast);
            _bubble.transform.parent = transform;
            _bubble.transform.localPosition = Vector3.zero;

            int t_life = MonoSingleton<PlayerPrefData>.instance.SkinSelector_SelectedLife.val;
            _bubble.CustomInit(t_life, _size);
            _bubble.StopAnims();
            _bubble.StartBlinkOnly();
            _bubble.DisableShadow();
            _bubble.transform.localScale = Vector3.one;

            // With a window bottom of -5, a height of 10 and a ratio of 0.2, the start y is -5 + 2
            // = -3.
            Vector3 t_newPos = MonoSingleton<GameBoard>.instance.gameWindow.center;
            t_newPos.y = MonoSingleton<GameBoard>.instance.gameWindow.min.y;
            t_newPos.y += MonoSingleton<GameBoard>.instance.gameWindow.size.y * _yStartPosRatio;

            transform.position = t_newPos;
            _lastFireTime = -1;

            // Each fire output is initialised with the player size; Fire later reads their world
            // positions.
            for (int i = 0; i < _fireOutputs.Count; i++)
            {
                _fireOutputs[i].Init(_size);
            }
        }
        public void Die()
        {
            if (_bubble == null)
            {
                return;
            }
            // The death effect is drawn at the bubble's current world position before the live
            // bubble goes back to the library.
            var t_bubbleDeath = MonoSingleton<BubbleLibrary>.instance.GetDeadBubble<BubbleBlastDeath>(EBubbleType.Blast);
            t_bubbleDeath.CustomStartDeath(MonoSingleton<BubbleLibrary>.instance.defaultEyes, _bubble.transform.position, _size.x, _size.x);

            _bubble.Release();
            _bubble = null;
        }
        public void SetEndZoneY(float endZoneY)
        {
            _endZoneY = endZoneY;
        }
        public void Clear()
        {
            if (_bubble != null)
            {
                _bubble.Release();
                _bubble = null;
            }
        }
        public void Actualize(float dt, List<MiniGameMoney> money)
        {
            // A held button moves the player and releasing it ends the drag; firing and coin
            // pickup run every frame either way.
            if (Input.GetMouseButton(0))
            {
                FollowCursor(dt);
            }
            else
            {
                _wasPressed = false;
            }
            HandleFire();
            DoCollisionWithCoins(money);
        }

        private void DoCollisionWithCoins(List<MiniGameMoney> money)
        {
            for (int i = 0; i < money.Count; i++) 
            {
                float t_distance = Vector2.Distance(money[i].transform.position, transform.position);
                // Circle overlap test in the XY plane using the coin's radius plus the player's
                // collider radius.
                if (t_distance < (money[i].radius + radius))
                {
                    money[i].Gain();
                    money[i].Release();
                    money.RemoveAt(i);
                    // Steps back so the element that RemoveAt shifted into slot i is also tested.
                    i--;
                }
            }
        }

        private void FollowCursor(float dt)
        {
            Vector3 t_screenPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The first held frame only records the origins and does not move, so the player keeps
            // its place instead of snapping under the cursor.
            if (_wasPressed == false)
            {
                _wasPressed = true;
                _originPressure = t_screenPos;
                _originPosition = transform.position;
            }
            else
            {
                // Moves by the cursor's displacement since the press: pressing at (2,1) and
                // dragging to (3,3) shifts the player by (1,2) from where it stood.
                Vector3 t_moveDif = t_screenPos - _originPressure;
                Vector3 t_newPos = _originPosition + t_moveDif;
                // Keeps the player from going below _endZoneY.
                if (t_newPos.y < _endZoneY)
                {
                    t_newPos.y = _endZoneY;
                }
                t_newPos.z = _depth;
                transform.position = t_newPos;
            }
        }
        private void HandleFire()
        {
            if (_fireReload == 0)
            {
                return;
            }
            float t_currTime = Time.time;
            // The first call after Init fires immediately and starts the reload clock from now.
            if (_lastFireTime < 0)
            {
                _lastFireTime = Time.time;
                Fire(0f);
                return;

            }
            // Catches up on every reload interval that has passed, so a long frame still yields
            // the right number of shots. With a reload of 0.5, a last shot at 1.0 and now at 2.2,
            // shots are scheduled at 1.5 and 2.0 with adjustments of 0.7 and 0.2. The loop then
            // stops because 2.5 is not below 2.2.
            while (_lastFireTime + _fireReload < t_currTime)
            {
                _lastFireTime += _fireReload;
                Fire(t_currTime - _lastFireTime);
            }
        }
        private void Fire(float timeAdjustement)
        {
            // Needs at least one fire output whenever firing is enabled; shots go through the
            // outputs in list order.
            _projectileManager.FireProjectile(_fireOutputs[_lastFireOutputIndex].transform.position, timeAdjustement);
            _lastFireOutputIndex++;
            if (_lastFireOutputIndex >= _fireOutputs.Count)
            {
                _lastFireOutputIndex = 0;
            }
        }
	}
}
