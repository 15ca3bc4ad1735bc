/*
 * Shared frame for a game mode: Init, NextGame and Reload first reset common state, then call
 * subclass hooks. That reset sets the running flag, clears the level and the GameEngine, restarts
 * the token clock and activates input. Actualize is the per-frame driver and chooses a real-time
 * or an instant update. A real-time update lets an auto-solver or player input act, steps the
 * engine in fixed tokenDelay steps to catch up with elapsed time, and then checks for a win or a
 * game over. An instant update advances to the next game and steps the engine for as long as the
 * solver keeps going and objectives remain.
 */
using CustomTools;
using MyCollection;
using UnityEngine;

namespace ixvito
{
    public abstract class BaseGameManager : MonoBehaviour
    {
        [SerializeField] protected GameLevel _level;

        [UnityReadOnly]
        [SerializeField] float _deltaTime;

        /// <summary>
        /// Gate for Actualize: set by ResetState and Resume, cleared by Pause and QuitGame.
        /// </summary>
        protected bool _start;

        /// <summary>
        /// Time of the last engine step; reset by ResetState and Resume so time spent paused is not
        /// caught up afterwards in one burst.
        /// </summary>
        float _lastTokenActualize;

        protected abstract bool instantUpdate { get; }

        /// <summary>
        /// Order matters: old bubbles and engine state are cleared before the engine is given
        /// _level, and only then does the subclass load its level.
        /// </summary>
        public void Init(int pack, int level)
        {
            ResetState(true);
            MonoSingleton<GameEngine>.instance.Init(_level);
            OnInit(pack, level);
        }

        private void ResetState(bool clearBubbles)
        {
            _start = true;
            ClearGame(clearBubbles);
            _lastTokenActualize = Time.time;
            MonoSingleton<InputManager>.instance.Activate();
        }

        protected void NextGame()
        {
            ResetState(true);
            OnNextGame();
        }

        /// <summary>
        /// QuitGame(false) leaves the board in place but stops updates and input.
        /// </summary>
        public void QuitGame(bool clearGame)
        {
            if(clearGame)
            {
                ClearGame(true);
            }
            _start = false;
            MonoSingleton<InputManager>.instance.Desactivate();
            OnQuitGame();
        }

        /// <summary>
        /// The level is rebuilt from its current data after the reset, then the subclass hook runs.
        /// </summary>
        protected void Reload()
        {
            ResetState(true);
            _level.Reload();
            OnReload();
        }

        public void Pause()
        {
            _start = false;
            MonoSingleton<InputManager>.instance.Desactivate();
            OnPause();
        }

        public void Resume()
        {
            _start = true;
            _lastTokenActualize = Time.time;
            MonoSingleton<InputManager>.instance.Activate();
            OnResume();
        }

        void ClearGame(bool clearBubbles = false)
        {
            if (clearBubbles)
            {
                _level.Clear();
            }
            MonoSingleton<GameEngine>.instance.ClearGame();
        }
        
        /// <summary>
        /// No-op while stopped or when the subclass reports no more levels.
        /// </summary>
        public void Actualize()
        {
            if (!_start)
            {
                return;
            }

            if (!HasMoreLevel())
            {
                return;
            }

            if (instantUpdate)
            {
                InstantUpdate();
            }
            else
            {
                RealTimeUpdate();
            }

        }


        void RealTimeUpdate()
        {
            
                bool goNextLevel;
                // A true result means the solver handled this frame and player input is skipped;
                // if it also asks for the next level, NextGame runs and engine stepping is skipped
                // for this frame.
                if(AutoSolver(_level, out goNextLevel))
                {
                    if(goNextLevel)
                    {
                        NextGame();
                        return;
                    }
                }
                else
                {
                    MonoSingleton<InputManager>.instance.Actualize(_level);
                }

            // Fixed-step catch-up: with tokenDelay 0.1 and 0.35 s elapsed, the loop steps 3 times
            // and the 0.05 s remainder carries over, because the clock advances by tokenDelay
            // rather than jumping to the current time.
            while (_lastTokenActualize + MonoSingleton<GameSpecs>.instance.tokenDelay < Time.time)
            {
                // Records elapsed time since the previous step, measured before the clock
                // advances.
                _deltaTime = Time.time - _lastTokenActualize;
                _lastTokenActualize += MonoSingleton<GameSpecs>.instance.tokenDelay;
                MonoSingleton<GameEngine>.instance.Actualize();
            }
            // Win when no objective bubbles remain; otherwise a game over needs an empty
            // TokenArray, plus either no touches left or no hitable bubble.
            if (_level.objectifCount == 0)
            {
                OnGoodJob();
            }
            else if (MonoSingleton<TokenArray>.instance.Count == 0)
            {
                if (!MonoSingleton<InputManager>.instance.hasTouchLeft || _level.state.bubbles.hitableBubbles.Count == 0)
                {
                    OnGameOver();
                    return;
                }
            }
        }
        /// <summary>
        /// Each call starts a new game, then steps the engine until the solver returns false or no
        /// objectives remain.
        /// </summary>
        void InstantUpdate()
        {
            NextGame();


            bool goNextLevel = InstantAutoSolver(_level);
            while (_level.objectifCount > 0 && goNextLevel)
            {
                MonoSingleton<GameEngine>.instance.Actualize();
                goNextLevel = InstantAutoSolver(_level);
            }
        }


        protected abstract void OnInit(int pack, int level);
        protected abstract void OnNextGame();
        protected abstract void OnQuitGame();
        protected abstract void OnReload();
        protected abstract bool HasMoreLevel();

        /// <summary>
        /// if implementation result on instant update, implement this.
        /// </summary>
        protected abstract bool InstantAutoSolver(GameLevel level);

        /// <summary>
        /// if implementation result on real time update, implement this.
        /// </summary>
        protected abstract bool AutoSolver(GameLevel level, out bool goNextLevel);

        protected abstract void OnGoodJob();
        protected abstract void OnGameOver();
        protected abstract void OnPause();
        protected abstract void OnResume();

    }
}
