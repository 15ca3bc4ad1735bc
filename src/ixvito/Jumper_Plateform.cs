/*
 * A paddle the player drags sideways with the mouse button held, at a capped speed. Its collider
 * is the renderer size reduced by offset ratios and centered on the world position. Init installs
 * a binding so the rebound animation moves the platform vertically in cell units.
 */
using UnityEngine;
using CustomTools;
using CustomAnim;

namespace ixvito {
    public class Jumper_Plateform : MonoBehaviour {
        [SerializeField]
        private float _speedRatio;

        [SerializeField]
        private float _widthRatio;

        /// <summary>
        /// Share removed from each dimension of the renderer size: 0.2 leaves a collider 80% as
        /// wide.
        /// </summary>
        [SerializeField]
        private Vector2 _colliderOffsetRatio;

        [SerializeField]
        private float _imageRatio;

        [SerializeField]
        private MyRenderer _renderer;

        [SerializeField]
        private AnimComponent2D _animComp;

        [SerializeField]
        private AnimConfig _move;


        /// <summary>
        /// Drag state. _wasPressed stays true while the button is held, and _pressureOffset is the
        /// horizontal gap between pointer and platform at the moment of pressing. Keeping that gap
        /// stops the platform from snapping under the pointer.
        /// </summary>
        private bool _wasPressed;
        private float _pressureOffset;

        /// <summary>
        /// A renderer of 200 by 40 with offset ratios (0.1, 0.5) gives a collider of 180 by 20
        /// around the platform's center.
        /// </summary>
        public Rect collider {
            get {
                return new Rect() {
                    size = new Vector2(_renderer.Size.x * (1 - _colliderOffsetRatio.x), _renderer.Size.y * (1 - _colliderOffsetRatio.y)),
                    center = transform.position
                };
            }
        }

        /// <summary>
        /// Fraction of the game window width, covered per second.
        /// </summary>
        float speed {
            get {
                return _speedRatio * GameBoard.instance.gameWindowSize.x;
            }
        }


        public void Init() {
            _wasPressed = false;

            // Width is a fraction of the window width, and height follows from the image ratio.
            float width = _widthRatio * GameBoard.instance.gameWindowSize.x;
            float height = _imageRatio * width;
            _renderer.Size = new Vector2(width, height);

            var pos = transform.localPosition;
            pos.x = 0;
            transform.localPosition = pos;

            // The animated value counts in cells and is turned into local y. OnBubbleRebound only
            // moves the platform after this binding is installed.
            System.Action<float> updatePos = (float y) => {
                var p = transform.localPosition;
                p.y = y * GameBoard.instance.cellSize;
                transform.localPosition = p;
            };

            _animComp.localPosition.y.OverwriteBinding(updatePos);
        }

        public void Clear() {
            _animComp.localPosition.y.Stop();
        }

        public void Actualize() {
            if (Input.GetMouseButton(0)) {
                Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                float mouseWorldX = mouseWorldPos.x;
                // The first frame of a press only records the offset and does not move the
                // platform.
                if (!_wasPressed) {
                    _wasPressed = true;
                    _pressureOffset = mouseWorldX - transform.position.x;
                }
                else {
                    // The target is the pointer minus the stored gap. Each step is capped at speed
                    // times deltaTime and never overshoots: at a distance of 30 with speed 600 and
                    // dt 0.02 the step is 12, and at a distance of 5 it is 5.
                    float displacement = mouseWorldX - _pressureOffset - transform.position.x;
                    float sign = Mathf.Sign(displacement);
                    displacement = Mathf.Abs(displacement);
                    float move = sign * speed * Time.deltaTime;
                    if (Mathf.Abs(move) > displacement) {
                        move = displacement * sign;
                    }
                    Vector3 pos = transform.position;
                    pos.x += move;
                    transform.position = pos;
                }
            }
            else {
                // Releasing the button means the next press records a fresh offset.
                _wasPressed = false;
            }
        }

        /// <summary>
        /// The move animation restarts from its beginning on every rebound, even if it is still
        /// running.
        /// </summary>
        public void OnBubbleRebound() {
            _animComp.localPosition.y.StartAnimAt(_move, 0, null, null);
        }

        void OnDrawGizmos() {
            Rect coll = collider;

            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(coll.center, coll.size);
        }
    }
}
