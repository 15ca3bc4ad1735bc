/*
 * Runs the ladder player. It lays out two ladders and swaps between them on click, then ramps a
 * difficulty value over time. When the left ladder reports an end it scores and places holes, it
 * tests the bubble against falling obstacles and coins, and it drops the player when it stands
 * over a hole or is hit. Actualize is called each frame after Init, and returns false only once a
 * fall has left the window. The difficulty value is shared with the ladders, the falling manager
 * and the background scroll.
 */
using UnityEngine;
using CustomAnim;
using CustomTools;

namespace ixvito
{
    public class Ladder_Player : MonoBehaviour
    {
        /// <summary>
        /// Min and max counts of ladder ends without a hole after each hole. Both are inclusive, so
        /// 3 and 5 give 3, 4 or 5.
        /// </summary>
        [SerializeField]
        int _minHoleCooldown = 3;
        [SerializeField]
        int _maxHoleCooldown = 5;
        /// <summary>
        /// The number of same-side hole picks allowed before the next hole is forced onto the other
        /// side.
        /// </summary>
        [SerializeField]
        int _forceOppositeRange = 3;
        [SerializeField]
        [Header("Infos")]
        bool _gizmos;
        /// <summary>
        /// The ratios below are fractions of the game window: ladder width, ladder x positions,
        /// player height, bubble width, hit radius and coin size.
        /// </summary>
        [Range(0f, 1f)]
        [SerializeField]
        float _ladderWidthRatio;
        [SerializeField]
        [Range(0f, 1f)]
        float _ladderleftRatio;
        [Range(0f, 1f)]
        [SerializeField]
        float _ladderRightRatio;
        [Range(0f, 1f)]
        [SerializeField]
        float _yPosRatio;
        [SerializeField]
        [Range(0f, 1f)]
        float _bubbleRatioWidth;
        [Range(0f, 1f)]
        [SerializeField]
        float _holeRate;
        [Range(0f, 1f)]
        [SerializeField]
        float _bubbleRadiusRatio;
        [Range(0f, 1f)]
        [SerializeField]
        float _coinsSize;
        [SerializeField]
        [Header("Anims")]
        float _moveDuration;
        [SerializeField]
        string _curveName;
        [SerializeField]
        float _fallingSpeedRatio;
        [SerializeField]
        float _fallingDifficultySpeed = .5f;




        [Header("Linking")]
        [SerializeField]
        Ladder _left;
        [SerializeField]
        Ladder _right;
        [SerializeField]
        AnimComponent2D _anim;
        [SerializeField]
        Ladder_FallingManager _fallingManager;
        [SerializeField]
        CustomCount _score;
        [SerializeField]
        CoinSpawner _coinSpawner;
        [SerializeField]
        Ladder_Bubble _bubble;

        /// <summary>
        /// The ladder the player is on or moving to. Init starts it on the left.
        /// </summary>
        bool _targetLeft;
        bool _isMoving;

        bool _isFalling;

        /// <summary>
        /// The hit radius in world units: bubble width times _bubbleRadiusRatio, computed in Init.
        /// </summary>
        float _bubbleRadius;
        /// <summary>
        /// The side of the last hole. It starts random and drives the forced-opposite rule.
        /// </summary>
        bool _lastIsLeft;
        int _forceOppositeIn;
        int _currentHoleCooldown;

        public int score
        {
            get
            {
                return _score.count;
            }
        }

        public float difficulty
        {
            get
            {
                return _difficulty;
            }
        }

        public bool isFalling
        {
            get
            {
                return _isFalling;
            }
        }

        /// <summary>
        /// Seconds of play that feed the difficulty curve; only advanced while not falling.
        /// </summary>
        float _tdifficulty;
        float _difficulty = 1f;

        public void Init()
        {
            Clear();
            _left.gameObject.SetActive(true);
            _right.gameObject.SetActive(true);

            // The ladders are laid out from the window. Each is full window height and centred
            // vertically, and its x is xMin plus window width times its ratio.
            Rect window = MonoSingleton<GameBoard>.instance.gameWindow;

            float width = _ladderWidthRatio * window.size.x;
            float height = window.size.y;
            Vector2 size = new Vector2(width, height);

            float yPos = window.center.y;
            float leftX = window.xMin + window.size.x * _ladderleftRatio;
            float rightX = window.xMin + window.size.x * _ladderRightRatio;


            _left.Init(new Vector2(leftX, yPos), size);
            _right.Init(new Vector2(rightX, yPos), size);
            _bubble.Init(_bubbleRatioWidth * MonoSingleton<GameBoard>.instance.gameWindow.size.x * Vector2.one);



            // The player starts on the left ladder's x, at the height set by _yPosRatio.
            Vector3 npos = new Vector3();
            npos.x = _left.transform.position.x;
            npos.y = GetYPos();
            npos.z = transform.position.z;
            transform.position = npos;

            _targetLeft = true;
            _isMoving = false;
            _isFalling = false;
            _lastIsLeft = Random.value > 0.5f;
            _forceOppositeIn = _forceOppositeRange;
            _currentHoleCooldown = 0;
            _difficulty = 1f;
            _tdifficulty = 0f;

            

            _score.count = 0;
            _fallingManager.Init();
            // Coins are sized from the window width and get the horizontal span between the inner
            // borders of the two ladders.
            _coinSpawner.Init(_coinsSize * MonoSingleton<GameBoard>.instance.gameWindow.size.x, new Vector2(_left.rightBorder, _right.leftBorder));
            
            _bubbleRadius = _bubbleRatioWidth * MonoSingleton<GameBoard>.instance.gameWindow.size.x * _bubbleRadiusRatio;
        }

        public bool Actualize(float dt)
        {
            ActualizeDifficulty(dt);



            if (!_isFalling)
            {
                _left.Actualize(dt, _difficulty);
                _right.Actualize(dt, _difficulty);
            }
            // Scoring and hole placement key off the left ladder's result only.
            bool leftEnd = _left.CheckForEnd();
            _right.CheckForEnd();

            

            if (leftEnd)
            {
                _score.count++;
                // When the cooldown is 0, a hole side is picked. If the force counter has reached
                // 0, the opposite of the last side is used and the counter resets; otherwise the
                // pick is a coin flip. SetActiveLast gets false for the picked side and true for
                // the other.
                if (_currentHoleCooldown == 0)
                {
                    bool isLeft;
                    if(_forceOppositeIn == 0)
                    {
                        isLeft = !_lastIsLeft;
                        _forceOppositeIn = _forceOppositeRange;
                    }
                    else
                    {
                        isLeft = Random.value > 0.5f;
                    }
                    _left.SetActiveLast(!isLeft);
                    _right.SetActiveLast(isLeft);
                    _currentHoleCooldown = Random.Range(_minHoleCooldown, _maxHoleCooldown + 1);

                    // Only a repeat of the previous side lowers the counter, and a change of side
                    // leaves it as it is. With a range of 3, after three repeats the next hole is
                    // forced to switch.
                    if(isLeft == _lastIsLeft)
                    {
                        _forceOppositeIn--;
                    }
                    _lastIsLeft = isLeft;
                }
                else
                {
                    // While the cooldown runs, both ladders get an active last element and the
                    // cooldown counts down by one per end.
                    _left.SetActiveLast(true);
                    _right.SetActiveLast(true);
                    _currentHoleCooldown--;
                }
            }

            _fallingManager.Actualize(dt, _difficulty);
            _coinSpawner.Actualize();

            // A hit by a falling obstacle starts the fall even in mid-move.
            if (!_isFalling && _fallingManager.Collide(_bubble.transform.position, _bubbleRadius))
            {
                StartFalling();
            }

            if (_isFalling)
            {
                return Fall(dt);
            }

            // The ladder-support check is skipped while a move animation runs, so the bubble can't
            // fall between ladders in mid-swap.
            if (!_isMoving && IsFalling())
            {
                StartFalling();
            }

            // Input and coin pickup run only while standing or moving, never while falling.
            if (!_isFalling)
            {
                HandleInput();
                HandleCollisionWithCoins();
            }

            return true;
        }

        void StartFalling()
        {
            _isFalling = true;
            _anim.position.x.Stop();

            SoundEventManager.I.Play(MonoSingleton<MiniGameManager>.instance.loseSound);
        }

        /// <summary>
        /// Moves down by _fallingSpeedRatio of the window height per second. Returns true while
        /// still above the window's bottom edge; Ladder_Main keeps calling it after false.
        /// </summary>
        public bool Fall(float dt)
        {
            Vector3 npos = transform.position;
            npos.y -= _fallingSpeedRatio * dt * MonoSingleton<GameBoard>.instance.gameWindow.size.y ;
            transform.position = npos;

            return npos.y > MonoSingleton<GameBoard>.instance.gameWindow.yMin;
        }

        /// <summary>
        /// Coins are hit when the closest point of their rect lies within the bubble radius. Picked
        /// coins are removed in the loop, and i is stepped back so the next coin isn't skipped.
        /// </summary>
        void HandleCollisionWithCoins()
        {
            for (int i = 0; i < _coinSpawner.money.Count; i++)
            {
                Vector2 closestPoint = MathHelper.ClosestPointToRect(_coinSpawner.money[i].bounds, _bubble.transform.position);
                float dist = Vector2.Distance(closestPoint, _bubble.transform.position);

                if (dist < _bubbleRadius)
                {
                    _coinSpawner.money[i].Gain();
                    _coinSpawner.money[i].Release();
                    _coinSpawner.money.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// While falling, difficulty is fixed at _fallingDifficultySpeed. Otherwise it is 3 + 10 ×
        /// v(0.04 × t), which starts at 3 and tends to 13. At t = 25 s, x = 1: f(2) = 0.5 and g(1)
        /// ≈ 0.368, so v ≈ 0.467 and difficulty ≈ 7.67.
        /// </summary>
        void ActualizeDifficulty(float dt)
        {
            if (_isFalling)
            {
                _difficulty = _fallingDifficultySpeed;
            }
            else
            {
                _tdifficulty += dt;
                float diffDuration = 10f;
                float speedAmplitude = .04f;
                float baseSpeed = 3f;
                _difficulty = v(_tdifficulty * speedAmplitude) * diffDuration + baseSpeed;
            }
        }

        float f(float x)
        {
            return 1f - 1f / x;
        }

        /// <summary>
        /// At x = 0, -1/x is negative infinity in float math and Exp returns 0, so v(0) is 0.
        /// </summary>
        float g(float x)
        {
            return Mathf.Exp(-1f / x);
        }

        float v(float x)
        {
            return (f(x + 1f) * 3f + g(x)) / 4f;
        }

        void HandleInput()
        {
            // A click not on the UI flips the target ladder, but only when no move is already
            // running.
            if (!_isMoving && Input.GetMouseButtonDown(0)
                && !MonoSingleton<InputManager>.instance.IsOnUi(Input.mousePosition))
            {
                _targetLeft = !_targetLeft;
                StartMoveAnim();
            }
        }
  
        /// <summary>
        /// True when the target ladder doesn't support the player at its current y, which is how
        /// holes make it drop.
        /// </summary>
        bool IsFalling()
        {
            if (_targetLeft)
            {
                return !_left.PlayerOnLadder(transform.position.y); 
            }
            
            return !_right.PlayerOnLadder(transform.position.y);
            
        }

        /// <summary>
        /// Starts a tween of the x position to the target ladder, and plays the bubble's jump.
        /// EndMove then plays the rebound and allows input again.
        /// </summary>
        void StartMoveAnim()
        {
            
            _isMoving = true;
            float target = GetTarget();
            _bubble.Jump();
            _anim.position.x.StartAnim(target, _moveDuration, 0f, EndMove, curveName: _curveName);
        }

        void EndMove()
        {
            _bubble.Rebound();
            _isMoving = false;
        }

        float GetTarget()
        {
            return _targetLeft ? _left.transform.position.x : _right.transform.position.x;
        }

        float GetYPos()
        {
            Rect window = MonoSingleton<GameBoard>.instance.gameWindow;
            float yMin = window.yMin;
            return yMin + window.size.y * _yPosRatio;
        }

        /// <summary>
        /// Clears the bubble, hides both ladders, and empties the obstacles and coins. Init calls
        /// this first.
        /// </summary>
        public void Clear()
        {
            _bubble.Clear();
            _left.gameObject.SetActive(false);
            _right.gameObject.SetActive(false);
            _fallingManager.Clear();
            _coinSpawner.Clear();
        }

        void OnDrawGizmos()
        {
            if (!_gizmos)
            {
                return;
            }

            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(_bubble.transform.position, _bubbleRadius);
        }
    }

}
