/*
 * Turns mouse or touch presses into bubble hits while input is active, limited by a touch counter
 * that is reset from each new level. Start registers a level callback and builds the pool used for
 * the forbidden-input marker. Each Actualize call checks for a press, ignores presses over any
 * listed UI raycaster, finds the bubble under the world point and, when the press is valid, hits
 * it, notifies onBubble listeners and counts the touch. An optional particle shows whether the
 * press was accepted.
 */
using CustomTools;
using MemoryManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace ixvito
{
    public class InputManager : MonoSingleton<InputManager>
    {
        /// <summary>
        /// Holds the touch budget and its events; the touch properties below read from it.
        /// </summary>
        [SerializeField] TouchCounter _touchCounter = new TouchCounter();

        public IPublicCallList<int> onTouch { get { return _touchCounter.onTouch; } }
        public IPublicCallList<int> onMaxTouch { get { return _touchCounter.onMaxTouch; } }

        CallbackList<IBubble> _onBubble = new CallbackList<IBubble>();
        public IPublicCallList<IBubble> onBubble { get { return _onBubble; } }

        [SerializeField] bool _isActive = false;
        /// <summary>
        /// Passed to the counter together with the level when touches are reset on a new level.
        /// </summary>
        [SerializeField] bool _bonusTouch = false;

        [SerializeField] bool _displayParticles = false;
        [SerializeField] ParticleSystem _particleOnHit;
        [SerializeField] float _particleDepth = -1997;
        /// <summary>
        /// Pool entry for the marker shown when a press is refused.
        /// </summary>
        [SerializeField] MemoryManagement.UnityPoolEntry _forbiddenInputEntry;
        /// <summary>
        /// When set and the hint is active, presses are restricted to the hint's cell.
        /// </summary>
        [SerializeField] bool _lockedHint;

        MemoryManagement.UnityPool _forbiddenInputPool;

        [SerializeField]
        GraphicRaycaster[] _graphicRaycasters = new GraphicRaycaster[0];

        public bool isActive        { get { return _isActive; } }
        public bool hasTouchLeft    { get { return _touchCounter.hasTouchLeft; } }

        public int touches          { get { return _touchCounter.touches; } }
        public int maxTouches       { get { return _touchCounter.maxTouches; } }

        // Use this for initialization
        void Start()
        {
            Init();
        }

        Callback<DLevel> _levelCallback;

        void Init()
        {
            // The callback is kept in a field so SetAutoTouchSet can switch the per-level reset on
            // and off later.
            _levelCallback = new Callback<DLevel>(SetTouches);
            GameLevel.instance.onLevel.Add(_levelCallback);

            _forbiddenInputPool = UnityPoolTable.instance.AddPoolFromEntry(_forbiddenInputEntry);
        }

        public void SetUiInteractable(bool isInteractable)
        {
            for (int i = 0; i < _graphicRaycasters.Length; ++i)
            {
                _graphicRaycasters[i].enabled = isInteractable;
            }
        }

        // Touch
        public void SetTouches(int touch)
        {
            _touchCounter.SetTouches(touch);
        }

        public void AddTouches(int add)
        {
            _touchCounter.AddTouches(add);
        }

        /// <summary>
        /// Switches whether a new level resets the touch counter.
        /// </summary>
        public void SetAutoTouchSet(bool state)
        {
            if (state)
            {
                _levelCallback.Activate();
            }
            else
            {
                _levelCallback.Desactivate();
            }
        }

        void SetTouches(DLevel level)
        {
            _touchCounter.Init(level, _bonusTouch);
        }

        public void Activate()
        {
            _isActive = true;
        }

        public void Desactivate()
        {
            _isActive = false;
        }

        /// <summary>
        /// Does nothing unless Activate has been called; the caller decides how often this runs.
        /// </summary>
        public void Actualize(GameLevel level)
        {
            if (_isActive)
            {
                HandleInputs(level);
            }
        }

        void HandleInputs(GameLevel level)
        {
            // Only the press frame of the primary button counts, so holding or dragging does not
            // repeat hits.
            if (Input.GetMouseButtonDown(0))
            {
                Vector2 mousePosition = Input.mousePosition;

                if (!IsOnUi(mousePosition))
                {
                    bool isValid = false;
                    Vector2 wp = Camera.main.ScreenToWorldPoint(mousePosition);

                    // With no touches left the press is treated as invalid, but the feedback
                    // particle still shows the forbidden marker.
                    if (_touchCounter.hasTouchLeft)
                    {
                        isValid = HandleBubbleTouch(level, wp);
                    }

                    if (_displayParticles)
                    {
                        DisplayHitClick(wp, isValid);
                    }
                }
            }
        }

        /// <summary>
        /// Valid presses spawn a hit particle sized to a tenth of a board cell; refused presses
        /// take a pooled marker parented under this object and play the refusal voice line.
        /// </summary>
        void DisplayHitClick(Vector2 worldPosition, bool isValid)
        {
            Vector3 pos = new Vector3(worldPosition.x, worldPosition.y, _particleDepth);

            if (isValid)
            {
                GameObject go = CFX_SpawnSystem.GetNextObject(_particleOnHit.gameObject, true);
                ParticleSystem ps = go.GetComponent<ParticleSystem>();
                ps.startSize = GameBoard.instance.cellSize / 10;
                ps.transform.position = pos;
            }
            else
            {
                ForbiddenInputParticle fip = (ForbiddenInputParticle)_forbiddenInputPool.GetFreeResource();
                fip.transform.parent = transform;
                fip.StartAnim(pos);

                BubbleVoiceManager.instance.Play("no", 0.1f);
            }
        }

        /// <summary>
        /// Tries each raycaster in turn and returns true at the first one that reports any hit;
        /// results build up in a single list, so a hit from an earlier raycaster is still counted.
        /// </summary>
        public bool IsOnUi(Vector2 screenPosition)
        {
            List<RaycastResult> results = new List<RaycastResult>();

            PointerEventData ped = new PointerEventData(null);
            ped.position = screenPosition;

            for (int i = 0; i < _graphicRaycasters.Length; ++i)
            {
                _graphicRaycasters[i].Raycast(ped, results);

                if (results.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when nothing is under the point or a bubble was hit, and false for an
        /// unhittable bubble or a press refused by the hint lock. An empty spot therefore counts as
        /// valid and gets the hit particle.
        /// </summary>
        bool HandleBubbleTouch(GameLevel level, Vector2 wp)
        {
            IBubble bubble = level.FindAtXYWithBoundsCheck(wp.x, wp.y);

            if (bubble != null)
            {
                // Hint locked
                if (_lockedHint && Hint.instance != null && CustomTools.MonoSingleton<Hint>.instance.isActive)
                {
                    // Handle lock after tokens
                    if (CustomTools.MonoSingleton<TokenArray>.instance.Count == 0)
                    {
                        DTouch dt = CustomTools.MonoSingleton<Hint>.instance.GetCurrent();

                        if (bubble.coord.x == dt.Col && bubble.coord.y == dt.Row)
                        {
                            OnBubble(bubble);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                if (bubble.hitable)
                {
                    OnBubble(bubble);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Listeners are called before the counter records the touch.
        /// </summary>
        void OnBubble(IBubble bb)
        {
            bb.OnHitFromTouch();
            _onBubble.Call(bb);

            _touchCounter.OnTouch();
        }
    }
}
