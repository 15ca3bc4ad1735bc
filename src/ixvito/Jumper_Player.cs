/*
 * Runs each frame of play. The platform is moved from input, and then the physics runs: bubble
 * movement, platform rebound, checks against bombs and spikes, coin pickups and wall rebounds.
 * Actualize returns whether the bubble survives. The score goes up by one for each platform or
 * wall rebound. Bombs are tested circle against circle; coins, spikes and the platform are tested
 * circle against rectangle, using the closest point.
 */
using UnityEngine;
using CustomTools;

namespace ixvito {
    public class Jumper_Player : MonoBehaviour {
        [Header("Position")]
        [SerializeField]
        [Range(0f, 0.5f)]
        private float _yStartRatio;

        [Header("Links")]
        [SerializeField]
        private Jumper_Plateform _plateform;
        [SerializeField]
        private Jumper_Bubble _bubble;
        [SerializeField]
        private Jumper_BombSpawner _bombSpawner;
        [SerializeField]
        private Jumper_SpikeSpawner _spikeSpawner;
        [SerializeField]
        private CoinSpawner _coinSpawner;
        [SerializeField]
        private CustomCount _score;

        [SerializeField]
        private Jumper_Borders _borders;

        public int score {
            get {
                return _score.count;
            }
        }

        /// <summary>
        /// Objects are activated before being positioned and initialized. The bubble is placed two
        /// cells above the player origin, so it falls onto the platform.
        /// </summary>
        public void Init() {
            _bubble.gameObject.SetActive(true);
            _plateform.gameObject.SetActive(true);

            // start pos x = 0
            var pos = transform.position;
            pos.x = 0;
            // A window height of 1000 with ratio 0.1 gives y = -0.4 * 1000 = -400.
            pos.y = (-0.5f + _yStartRatio) * GameBoard.instance.gameWindowSize.y;
            transform.position = pos;

            _score.count = 0;

            var bubblePos = _bubble.transform.localPosition;
            bubblePos.x = 0;
            bubblePos.y = GameBoard.instance.cellSize * 2;
            _bubble.transform.localPosition = bubblePos;

            _plateform.Init();
            _bubble.Init();
        }

        /// <summary>
        /// Bubble and platform release their visuals and stop their animations before being
        /// deactivated.
        /// </summary>
        public void Clear() {
            _bubble.Clear();
            _plateform.Clear();
            _bubble.gameObject.SetActive(false);
            _plateform.gameObject.SetActive(false);
        }

        public bool Actualize() {
            _plateform.Actualize();

            return HandlePhysics();
        }

        /// <summary>
        /// Returns true on the first bomb whose distance is below the sum of the two radii. A dead
        /// bubble never counts as hit.
        /// </summary>
        bool HandleCollisionWithBombs() {
            if (_bubble.isDead) {
                return false;
            }

            for (int i = 0; i < _bombSpawner.bombs.Count; i++) {
                Vector2 bombPos = _bombSpawner.bombs[i].transform.position;
                float d = Vector2.Distance(bombPos, _bubble.transform.position);
                if (d < _bubble.radius + _bombSpawner.bombs[i].radius) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each overlapping coin is gained, released and removed. The index steps back after
        /// RemoveAt so the coin that shifts into that slot is not skipped.
        /// </summary>
        void HandleCollisionWithCoins() {
            if (_bubble.isDead) {
                return;
            }

            for (int i = 0; i < _coinSpawner.money.Count; i++) {
                Vector2 col;
                if (CollideWithBubble(out col, _coinSpawner.money[i].bounds)) {
                    _coinSpawner.money[i].Gain();
                    _coinSpawner.money[i].Release();
                    _coinSpawner.money.RemoveAt(i);
                    i--;
                }
            }
        }

        bool HandleCollisionWithSpikes() {
            if (_bubble.isDead) {
                return false;
            }

            for (int i = 0; i < _spikeSpawner.spikes.Count; i++) {
                Rect spikeRect = _spikeSpawner.spikes[i].collider;
                Vector2 col;
                if (CollideWithBubble(out col, spikeRect)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Platform rebound is tested after movement, so it sees the new position. Coins are still
        /// collected on the frame an enemy is hit. After a hit, Die runs, false is returned and the
        /// wall check is skipped. Otherwise the bubble counts as alive while its center is above
        /// the window bottom.
        /// </summary>
        bool HandlePhysics() {
            _bubble.UpdateMovement();

            HandleCollisionWithPlateform();

            bool hasCollisionWithEnemy = HandleCollisionWithBombs() || HandleCollisionWithSpikes();
            HandleCollisionWithCoins();

            if (hasCollisionWithEnemy) {
                Die();
                return false;
            }

            HandleCollisionWithBorders();

            return _bubble.transform.position.y > GameBoard.instance.gameWindow.yMin;
        }

        void HandleCollisionWithPlateform() {
            if (_bubble.isDead) {
                return;
            }

            // An inactive platform takes no part in collisions.
            if (!_plateform.gameObject.activeInHierarchy) {
                return;
            }

            Vector2 bubblePos = _bubble.transform.position;
            Vector2 col;
            bool collision = CollideWithPlateform(out col, bubblePos, _bubble.radius);

            // The rebound direction comes from where the bubble lands, relative to half the
            // collider width. On a 200-wide collider, a bubble 50 right of center gives 0.5, which
            // is half the maximum speed to the right. Landings beyond the edge are clamped to 1.
            if (collision) {
                _score.count++;
                Rect rect = _plateform.collider;
                float dx = bubblePos.x - rect.center.x;
                float sign = Mathf.Sign(dx);
                float ratio = Mathf.Abs(dx);
                ratio /= rect.size.x * 0.5f;
                ratio = Mathf.Clamp01(ratio);
                _bubble.ReboundOnPlateform(sign * ratio);

                _plateform.OnBubbleRebound();
            }
        }

        /// <summary>
        /// The bubble's edges are widened by the border collider width. A rebound happens only
        /// while moving toward that wall, so a bubble still overlapping after turning does not flip
        /// back. Each rebound scores one point.
        /// </summary>
        void HandleCollisionWithBorders() {
            if (_bubble.isDead) {
                return;
            }

            float gauche = _bubble.transform.position.x - _bubble.radius - _borders.colliderWidth;
            float droite = _bubble.transform.position.x + _bubble.radius + _borders.colliderWidth;

            if (gauche < GameBoard.instance.gameWindow.min.x && _bubble.xSpeed < 0) {
                _bubble.ReboundOnWall();
                _score.count += 1;
            }
            else if (droite > GameBoard.instance.gameWindow.max.x && _bubble.xSpeed > 0) {
                _bubble.ReboundOnWall();
                _score.count += 1;
            }
        }

        /// <summary>
        /// The circle overlaps when the point of the collider nearest to its center lies closer
        /// than the radius.
        /// </summary>
        bool CollideWithPlateform(out Vector2 closestPoint, Vector2 center, float radius) {
            closestPoint = MathHelper.ClosestPointToRect(_plateform.collider, center);
            float d = Vector2.Distance(closestPoint, center);
            return d < radius;
        }

        /// <summary>
        /// Same closest-point test as for the platform, but on any rectangle against the bubble's
        /// current position and radius.
        /// </summary>
        bool CollideWithBubble(out Vector2 closestPoint, Rect rect) {
            closestPoint = MathHelper.ClosestPointToRect(rect, _bubble.transform.position);
            float d = Vector2.Distance(closestPoint, _bubble.transform.position);
            return d < _bubble.radius;
        }

        public void Die() {
            _bubble.Die();
        }
    }
}
