/*
 * Runs one flappy round. InitGame lays out the grid, background, score, bubble and first wall, and
 * AfterHome starts play with an opening jump. While _start is set, Actualize reads jump clicks
 * every frame, and FixedActualize scrolls the walls at a rising speed, moves the bubble and checks
 * for hits. The first hit sets _endGame. After that the bubble only falls, and once it drops below
 * the window the round stops and the UI shows game over. Pause and Resume just toggle _start.
 */
using UnityEngine;
using CustomTools;


namespace ixvito
{
    public class FlappyBubbleManager : MonoBehaviour
    {
        [SerializeField] float _acceleration;
        [SerializeField] float _startGameSpeed;
        /// <summary>
        /// Current scroll speed, raised by _acceleration every fixed step.
        /// </summary>
        [SerializeField, UnityReadOnly] float _gameSpeed;
        [SerializeField] Vector2i _gridSize;

        [SerializeField] FlappyBubble _bubble;
        [SerializeField] FlappyWallGenerator _wallGenerator;
        [SerializeField] UiFlappyManager _main;
        [SerializeField] Shaker _screenShaker;
        [SerializeField] ScoreInfoAnim _score;
        [SerializeField] InGameBackground _background;
        [SerializeField] EBackgroundName _backgroundName;
        [SerializeField] ParticleSystem _collisionParticle;
        [SerializeField] RefAudioClip _collideSound;
        [SerializeField] float _particleScale = .3f;

        int distance;
        bool _start;
        bool _endGame;

        public string textScore { get { return _score.text; } }
        public int score { get { return _score.value; } }

        public void InitGame()
        {
            _gameSpeed = _startGameSpeed;

            // The score display listens to the wall generator's passed-count callback and starts
            // at 0.
            _score.Init(_wallGenerator.onPassed, 0);
            _start = false;
            _endGame = false;
            // The grid is computed first because the background, bubble and walls all read window
            // size, rows and columns from GameBoard.
            GameBoard.instance.ComputeGrid(_gridSize.x, _gridSize.y);
            _background.SetBackground(_backgroundName, 
                                        GameBoard.instance.gameWindowCenter, 
                                        GameBoard.instance.gameWindowSize);
            distance = 0;

            Vector2 s = GameBoard.instance.gameWindow.size;
            Vector2 min = GameBoard.instance.gameWindow.min;
            // The bubble starts one third across and half way up the window; for example min (0,0)
            // and size (9,16) give (3,8).
            Vector2 initBubblePos = new Vector2(min.x + s.x / 3, min.y + s.y / 2);
            _bubble.gameObject.SetActive(true);
            // Window height is passed as the game height that scales the bubble physics ratios.
            _bubble.Init(initBubblePos, s.y);
            _wallGenerator.InitLevel();
        }
        
        public void AfterHome()
        {
            _start = true;
            _bubble.Jump();
        }

        public void Pause()
        {
            _start = false;
        }

        public void Resume()
        {
            _start = true;
        }

        public void StopGame()
        {
            _start = false;
            // Walls, coins and the bubble's pooled visuals are released, and the bubble is hidden
            // until the next InitGame.
            _wallGenerator.Clear();
            _bubble.Clear();
            _bubble.gameObject.SetActive(false);
        }

        public void Shake()
        {
        }

        public void Actualize(float deltaTime)
        {
            if (!_start)
            {
                return;
            }

            if (!_endGame)
            {
                // Mouse-down is true only in the frame the button is pressed, so it is polled in
                // the per-frame update rather than the fixed step.
                bool needFixedAct = HandleInputs();
            }

            
        }

        public void FixedActualize(float deltaTime)
        {
            if (!_start)
            {
                return;
            }

            if (_endGame)
            {
                // After a crash the bubble keeps dropping, and game over fires once it is below
                // the window bottom.
                _bubble.Fall(deltaTime);

                if (_bubble.transform.position.y < GameBoard.instance.gameWindow.min.y)
                {
                    _start = false;
                    _main.DisplayGameOver();
                }
            }
            else
            {
                MoveBoard(deltaTime);
                CheckCollision();
            }
        }

        void MoveBoard(float dt)
        {
            _gameSpeed += _acceleration * dt;
            // The move is negative so walls shift toward lower x; for example speed 3,
            // acceleration 0.1 and dt 0.02 give a speed of 3.002 and a move of about -0.06.
            float move = -_gameSpeed * dt;
            // Walls move before the bubble, and they get the bubble's x for pass counting.
            _wallGenerator.Actualize(move, _bubble.transform.position.x);
            _bubble.Actualize(dt);
        }

        void CheckCollision()
        {
            // The debug flag turns off every hit test, including the window edges.
            if (!_bubble.collisionEnable)
            {
                return;
            }

            // Leaving through the bottom plays no particles, leaving through the top puts them at
            // the bubble, and otherwise coins and walls are tested.
            if (_bubble.transform.position.y < GameBoard.instance.gameWindow.min.y)
            {
                OnCollision(false, Vector2.zero);
            }
            else if (_bubble.transform.position.y > GameBoard.instance.gameWindow.max.y)
            {
                OnCollision(true, _bubble.transform.position);
            }
            else
            {
                Vector2 collisionPoint;
                if (_wallGenerator.Collide(_bubble.collider, _bubble.transform.position, _bubble.radius, out collisionPoint))
                {
                    OnCollision(true, collisionPoint);
                }
            }
        }

        /// <summary>
        /// Setting _endGame moves the next FixedActualize to the falling branch, so this runs once
        /// per round.
        /// </summary>
        void OnCollision(bool playParticle, Vector2 collisionPoint)
        {
            _endGame = true;
            _screenShaker.Shake();
            SoundEventManager.I.Play(_collideSound);
            SoundEventManager.I.Play(MiniGameManager.instance.loseSound, .2f);

            if (playParticle)
            {
                GameObject go = CFX_SpawnSystem.GetNextObject(_collisionParticle.gameObject, true);
                ParticleSystem ps = go.GetComponent<ParticleSystem>();
                // Particle size follows the bubble radius; radius 0.4 with scale 0.3 gives 0.12.
                ps.startSize = _bubble.radius * _particleScale;
                ps.transform.position = collisionPoint;
            }
        }

        bool HandleInputs()
        {
            if (!_endGame && Input.GetMouseButtonDown(0))
            {
                _bubble.Jump();
                return true;
            }
            return false;
        }
    }
}
