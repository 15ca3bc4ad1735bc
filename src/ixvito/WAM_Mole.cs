/*
 * Shows one pop-up object for the whack-a-mole grid: a bubble, a bomb, or a coin or crystal, hung
 * under an animated child that jumps up from its hole. Init picks the content, places the object
 * one board row above its hole coordinate and starts a jump. When the jump ends, it calls the
 * release callback from WAM_Main. InitForHome sets up a static bubble with no jump or callback.
 * OnTouch hits the content and reports whether it is finished, and OnRelease hands the bubble or
 * money back before the pooled object is reused.
 */
using System;
using CustomAnim;
using CustomTools;
using MemoryManagement;
using UnityEngine;

namespace ixvito {
    public class WAM_Mole : UnityPoolObject {
        [SerializeField] private int _depth = 0;
        [SerializeField] private float _offsetEyesRatio;
        [SerializeField] private AnimListConfig _jumpMoveConfig = null;
        [SerializeField] private AnimListConfig _jumpScaleConfig = null;
        [SerializeField] private AnimListConfig _eyesConfig = null;

        [SerializeField] private AnimComponent2D _moveComp;
        private AnimListData _moveData;
        private AnimListData _scaleData;
        private AnimListData _eyesData;
        
        private BubbleBase _bubble;
        private MiniGameMoney _money;

        private Vector2i _center;
        private Vector2i _coord;
        public Vector2i coord { get { return _coord; } }

        /// <summary>
        /// Callback from WAM_Main that frees the hole; it runs when the jump ends.
        /// </summary>
        private Action<WAM_Mole> _releaseMole;

        private bool _isBomb;
        public bool isBomb { get { return _isBomb; } }

        private bool _isCoin;
        public bool isCoin { get { return _isCoin; } }
        private bool _isCrystal;

        public void Init(Vector2i coord, Action<WAM_Mole> releaseMole, Color color, bool isBomb, bool isCoin, bool isCrystal) {
            _coord = coord;
            _releaseMole = releaseMole;
            _isBomb = isBomb;
            _isCoin = isCoin;
            _isCrystal = isCrystal;
            // A bomb takes priority over a coin, and a crystal arrives here flagged as a coin.
            if (_isBomb) {
                InitBomb();
            }
            else if (_isCoin) {
                InitCoin();
            }
            else {
                InitBubble();
            }
            
            // Board row 0 holds the misery caches, so hole row y sits on board row y + 1.
            _center = MonoSingleton<GameBoard>.instance.GetCellPosition(coord.x, coord.y + 1);

            // Each row gets a z band of 40 plus _depth, so rows keep distinct depths; for example,
            // row 2 with _depth 5 gives z 85.
            transform.position = new Vector3(_center.x, _center.y, _coord.y * 40 + _depth);
            InitAnims();

            // If no finishing touch comes before the jump ends, the mole releases itself through
            // WAM_Main.
            StartJump(() => {
                releaseMole(this);
            });
        }

        public void InitForHome(Vector2i coord) {
            _coord = coord;
            _releaseMole = null;
            _isBomb = false;
            _isCoin = false;
            
            // Resets the animated child, which an earlier jump may have left raised.
            _moveComp.transform.localPosition = Vector3.zero;
            
            _bubble = MonoSingleton<BubbleLibrary>.instance.GetAliveBubble(EBubbleType.Blast);
            var dBubble = new DBubble(0,0, 1, EBubbleType.Blast, EBubbleStateType.None);
            _bubble.Init(dBubble);
            _bubble.StopAnims();
            _bubble.transform.parent = _moveComp.transform;
            _bubble.transform.localPosition = Vector3.zero;
            _bubble.eyes.StartBlinkAnim();
            _bubble.DisableShadow();
            
            _center = MonoSingleton<GameBoard>.instance.GetCellPosition(coord.x, coord.y + 1);
            transform.position = new Vector3(_center.x, _center.y, _coord.y * 40 + _depth);
        }
        
        private void InitBomb() {
            _bubble = MonoSingleton<BubbleLibrary>.instance.GetAliveBubble(EBubbleType.Bomb);
            var dBubble = new DBubble(0, 0, 1, EBubbleType.Bomb, EBubbleStateType.None);
            _bubble.Init(dBubble);
            _bubble.transform.parent = _moveComp.transform;
            _bubble.transform.localPosition = Vector3.zero;
            _bubble.StopAnims();
            _bubble.eyes.StartBlinkAnim();
            _bubble.DisableShadow();
        }

        private void InitBubble() {
            _bubble = MonoSingleton<BubbleLibrary>.instance.GetAliveBubble(EBubbleType.Blast);
            // Integer Random.Range excludes the upper bound, so bubbles get 1 to 4 lives.
            var life = UnityEngine.Random.Range(1, 5);
            var dBubble = new DBubble(0,0, life, EBubbleType.Blast, EBubbleStateType.None);
            _bubble.Init(dBubble);
            _bubble.transform.parent = _moveComp.transform;
            _bubble.transform.localPosition = Vector3.zero;
            _bubble.StopAnims();
            _bubble.eyes.StartBlinkAnim();
            _bubble.DisableShadow();
        }

        private void InitCoin() {
            if(_isCrystal) {
                _money = MonoSingleton<MiniGameCoinManager>.instance.GetFreeCrystal();
            }
            else {
                _money = MonoSingleton<MiniGameCoinManager>.instance.GetFreeCoin();
            }
            // Money is drawn at 60% of a cell, for example 0.6 units for a cell of 1.
            _money.Init(Vector2.one * MonoSingleton<GameBoard>.instance.cellSize * 0.6f);
            _money.transform.parent = _moveComp.transform;
            _money.transform.localPosition = Vector3.zero;
        }

        private void StartInfiniteAnim() {
            // Restarts the jump each time it ends, looping until the animation is stopped.
            StartJump(StartInfiniteAnim);
        }
        
        private void InitAnims() {
            // Runs once per pooled object; the cached data and binding persist across reuses, so
            // whether eyes data exists follows the coin flag of the first Init.
            if(_moveData == null) {
                _moveData = MonoSingleton<AnimationManager>.instance.GetAnimListData(_jumpMoveConfig);
                _scaleData = MonoSingleton<AnimationManager>.instance.GetAnimListData(_jumpScaleConfig);

                if (_eyesConfig != null && _isCoin == false) {
                    _eyesData = MonoSingleton<AnimationManager>.instance.GetAnimListData(_eyesConfig);
                }
                
                // Animated values are in cells: 0.5 raises the child half a cell above the mole's
                // base.
                Action<float> refreshY = (float y) => {
                    y *= MonoSingleton<GameBoard>.instance.cellSize;
                    Vector3 pos = _moveComp.transform.localPosition;
                    pos.y = y;
                    _moveComp.transform.localPosition = pos;
                };
                _moveComp.localPosition.y.OverwriteBinding(refreshY);
            }
        }
 
        private void StartJump(Action onEnd) {
            _moveComp.localPosition.y.StartAnimList(_moveData, onEnd);
        }
        
        public bool OnTouch() {
            // A coin always finishes with one touch, while bubbles and bombs report whatever their
            // own hit returned.
            if(isCoin) {
                _money.Gain();
                return true;
            }
            
            var b = _bubble.OnHitFromTouch(); 
            _bubble.DisableShadow();
            return b;
        }
        
        public void StartDeathAnim() {
             
        }

        public override void OnRelease() {
            // The bubble and money go back to their sources first, so a reused mole starts empty.
            if(_bubble != null) {
                _bubble.Release();
                _bubble = null;
            }
            if(_money != null) {
                _money.Release();
                _money = null;
            }
            // The base release runs only while the object belongs to a pool.
            if(Pool != null) {
                base.OnRelease();
            }
            _moveComp.localPosition.y.Stop(false);
        }

        public void Release() {
            base.Release();
        }
    } 
}
