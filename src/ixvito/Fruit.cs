/*
 * A thrown item that carries either a pooled bubble (normal or bomb) or a pooled coin or crystal,
 * launched by a 2D rigidbody impulse. Init picks the content from the serialized flags, with bomb
 * checked before coin, and then pushes the item along its local up. Cut marks it as hit and
 * records the time, and Release returns the content to its pool. DisableRigidbody and
 * EnableRigidbody freeze and resume the physics while keeping the velocity. bounds and radius are
 * derived from the current content's size.
 */
using UnityEngine;


namespace ixvito
{
    public class Fruit : MonoBehaviour
    {
        [SerializeField] bool _isBomb;
        [SerializeField] bool _isCoin;
        [SerializeField] bool _isCrystal;
        [SerializeField] float _ratioCoinSize = 1;

        BubbleBase _bubble;
        MiniGameMoney _coin;
        Rigidbody2D _rigidbody;

        bool _isCut;
        float _lastTimeCut;
        bool _isInGame;
        /// <summary>
        /// Velocity saved by DisableRigidbody and restored by EnableRigidbody; without a prior
        /// disable, it restores a zero vector.
        /// </summary>
        Vector2 _bufferVelocity;


        public Rect bounds
        {
            get
            {
                Vector2 middle = transform.position;
                // Coin bounds are used when there is no bubble, so one of the two must be set by
                // Init or InitHomeBubble before reading this.
                Vector2 size = (_bubble == null ? _coin.bounds.size : _bubble.bounds.size);
                Vector2 min = middle - size / 2;
                return new Rect(min, size);
            }
        }

        public float radius
        {
            get
            {
                Vector2 size = (_bubble == null ? _coin.bounds.size : _bubble.bounds.size);
                // Radius is half the content width.
                return size.x / 2;
            }
        }

        public bool isCut { get { return _isCut; } }
        public bool isBomb { get { return _isBomb; } }
        public bool isCoin { get { return _isCoin; } }
        public bool isInGame { get { return _isInGame; } }
        public float lastTimeCut { get { return _lastTimeCut; } }



        void Awake()
        {
            _rigidbody = GetComponent<Rigidbody2D>();
        }

        public void DisableRigidbody()
        {
            _bufferVelocity = _rigidbody.velocity;
            _rigidbody.isKinematic = true;
        }

        public void EnableRigidbody()
        {
            _rigidbody.isKinematic = false;
            _rigidbody.velocity = _bufferVelocity;
        }

        public void Init(float force)
        {
            // Clears the last cut time so a reused item starts fresh.
            _lastTimeCut = 0;

            if (isBomb)
            {
                InitBomb();
            }
            else if (isCoin)
            {
                InitCoin();
            }
            else
            {
                InitBubble();
            }

            // Fetches the rigidbody again in case Init runs before Awake has set it.
            if (_rigidbody == null)
            {
                _rigidbody = GetComponent<Rigidbody2D>();
            }

            // An impulse of `force` along the item's local up sets the launch velocity at once.
            _rigidbody.AddForce(transform.up * force, ForceMode2D.Impulse);
        }
        
        public void InitHomeBubble()
        {
            _bubble = BubbleLibrary.instance.GetAliveBubble(EBubbleType.Blast);
            // The home bubble always uses colour 1 and gets no launch impulse.
            DBubble dBubble = new DBubble(0, 0, 1, EBubbleType.Blast, EBubbleStateType.None);
            _bubble.Init(dBubble);
            _bubble.transform.parent = transform;
            _bubble.transform.localPosition = Vector3.zero;
            _bubble.transform.localRotation = Quaternion.identity;
            _bubble.DisableShadow();
        }

        void InitBubble()
        {
            _bubble = BubbleLibrary.instance.GetAliveBubble(EBubbleType.Blast);
            // The integer Range excludes its upper bound, so colours 1 to 4 are picked.
            int color = UnityEngine.Random.Range(1, 5);
            DBubble dBubble = new DBubble(0, 0, color, EBubbleType.Blast, EBubbleStateType.None);
            _bubble.Init(dBubble);
            _bubble.transform.parent = transform;
            _bubble.transform.localPosition = Vector3.zero;
            _bubble.transform.localRotation = Quaternion.identity;
            _bubble.DisableShadow();
        }

        void InitBomb()
        {
            _bubble = BubbleLibrary.instance.GetAliveBubble(EBubbleType.Bomb);
            DBubble dBubble = new DBubble(0, 0, 1, EBubbleType.Bomb, EBubbleStateType.None);
            _bubble.Init(dBubble);
            _bubble.transform.parent = transform;
            _bubble.transform.localPosition = Vector3.zero;
            _bubble.transform.localRotation = Quaternion.identity;
            _bubble.DisableShadow();
            // Bomb animations are stopped right after setup.
            _bubble.StopAnims();
        }

        void InitCoin()
        {
            if (_isCrystal)
            {
                _coin = MiniGameCoinManager.instance.GetFreeCrystal();
            }
            else
            {
                _coin = MiniGameCoinManager.instance.GetFreeCoin();
            }

            // Coin side is the cell size times _ratioCoinSize.
            float w = GameBoard.instance.cellSize * _ratioCoinSize;
            _coin.Init(new Vector2(w, w));
            _coin.transform.parent = transform;
            _coin.transform.localPosition = Vector3.zero;
            _coin.transform.localRotation = Quaternion.identity;
        }

        public void Cut()
        {
            if (_bubble != null)
            {
                // A bubble reports whether the touch counts as a cut; a coin always counts and is
                // gained at once.
                _isCut = _bubble.OnHitFromTouch();
                _bubble.DisableShadow();
            }
            else if (_coin != null)
            {
                _isCut = true;
                _coin.Gain();
            }

            // Cut time is recorded even when the item holds no content.
            _lastTimeCut = Time.time;
        }


        public void SetInGame()
        {
            _isInGame = true;
        }

        public float ComputeRadiusFromScratch()
        {
            // Gives a radius from the cell size alone, without needing any content.
            return GameBoard.instance.cellSize / 2;
        }

        public void Release()
        {
            // Each reference is nulled after release, so a second Release does nothing.
            if (_bubble != null)
            {
                _bubble.Release();
                _bubble = null;
            }

            if (_coin != null)
            {
                _coin.Release();
                _coin = null;
            }
        }

        void OnDrawGizmos()
        {
            // Gizmos are drawn only for bubble content.
            if (_bubble == null)
            {
                return;
            }

            Rect rect = bounds;
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(rect.center, rect.size);
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(rect.center, radius);
        }
    }
}
