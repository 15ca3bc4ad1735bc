/*
 * Runs one round of the mini game. InitGame resets the background, player, enemies, projectiles
 * and coin spawner in that order, since the enemy manager needs the player and the projectiles
 * need the enemy manager. AfterHome sets the running flag and starts the looping fire sound. When
 * the enemy manager reports a loss, the player dies, the enemies celebrate and projectiles and
 * coins keep updating for _endWaitTime. After that wait, game over is shown and everything is torn
 * down. Pause and Resume only toggle the flag and the fire loop.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class STU_Manager : MonoBehaviour
    {
        #region Editor

        [SerializeField] private STU_Player _player;
        [SerializeField] private STU_ProjectileManager _projectileManager;
        [SerializeField] private STU_EnnemyManager _ennemyManager;
        [SerializeField] private CoinSpawner _coinsSpawner;

        [SerializeField] private UiShootThemUpManager _uiManager;

        [SerializeField] private float _backgroundsSpeed;
        [SerializeField] private InGameBackground _background;
        [SerializeField] private EBackgroundName _backgroundName;

        [SerializeField] private float _endWaitTime;

        [SerializeField] private RefAudioClip _fireSound;

        #endregion

        #region Fields

        private bool _start;
        private bool _waitEnd;
        private float _timeEnd;

        #endregion

        #region Getters / Setters

        public int score { get { return _projectileManager.score; } }

        #endregion

        #region API

        public void InitGame()
        {
            MonoSingleton<TokenArray>.instance.DisableTokens();

            _waitEnd = false;
            _background.SetBackground(_backgroundName, GameBoard.instance.gameWindowCenter, GameBoard.instance.gameWindowSize);
            _background.StopScrolling();
            _start = false;

            _player.gameObject.SetActive(true);
            _player.Init();

            _ennemyManager.Init(_player);

            _projectileManager.Init(_ennemyManager);

            // Coins are sized from the player's radius and kept half a coin inside the window; for
            // a window from 0 to 10 and a size of 1, the spawn range is 0.5..9.5.
            float coinsSize = _player.radius;
            float left = GameBoard.instance.gameWindow.xMin + coinsSize * 0.5f;
            float right = GameBoard.instance.gameWindow.xMax - coinsSize * 0.5f;

            _coinsSpawner.Init(coinsSize, new Vector2(left, right));
        }

        public void AfterHome()
        {
            _start = true;
            SoundEventManager.I.PlayLoop(_fireSound, 0);
        }

        public void StopGame()
        {
            _background.StopScrolling();

            _start = false;
            _ennemyManager.Clear();
            _projectileManager.Clear();

            _player.gameObject.SetActive(false);
            _player.Clear();

            _coinsSpawner.Clear();
            SoundEventManager.I.StopLoop(_fireSound);
        }
        
        /// <summary>
        /// Nothing runs before AfterHome or while paused.
        /// </summary>
        public void Actualize(float deltaTime)
        {
            if(!_start)
            {
                return;
            }
            
            if(!_waitEnd)
            {
                _player.Actualize(deltaTime, _coinsSpawner.money);

                // A loss switches the enemies to their dance and swaps the sounds; _waitEnd then
                // stops further player and enemy updates.
                if (_ennemyManager.Actualize(deltaTime))
                {
                    _player.Die();
                    _ennemyManager.MakeThemHappy();

                    _timeEnd = Time.time;
                    _waitEnd = true;
                    SoundEventManager.I.StopLoop(_fireSound);
                    SoundEventManager.I.Play(MiniGameManager.instance.loseSound, 0);
                }
            }

            _projectileManager.ActualizeProjectiles(deltaTime);
            _coinsSpawner.Actualize();

            // The wait uses Time.time, so time spent paused also counts toward _endWaitTime; game
            // over is shown before StopGame tears the round down.
            if(_waitEnd)
            {
                if (_timeEnd + _endWaitTime < Time.time)
                {
                    _start = false;
                    _uiManager.DisplayGameOver();
                    StopGame();
                }

                return;
            }
        }

        public void Pause()
        {
            _start = false;
            SoundEventManager.I.StopLoop(_fireSound);
        }

        public void Resume()
        {
            _start = true;
            SoundEventManager.I.PlayLoop(_fireSound, 0);
        }

        #endregion
    }
}
