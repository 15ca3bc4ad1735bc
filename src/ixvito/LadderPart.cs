/*
 * One ladder part, drawn with the filled or the empty texture depending on its hole flag. Ladder
 * moves it vertically and asks whether a height falls within its span.
 */
using UnityEngine;
using CustomTools;

namespace ixvito {
    public class LadderPart : MonoBehaviour {
        [SerializeField]
        private Texture2D _empty;
        [SerializeField]
        private Texture2D _filled;
        [SerializeField]
        private MyRenderer _renderer;

        bool _isHole;


        public bool isHole {
            get {
                return _isHole;
            }
        }


        /// <summary>
        /// Every Init resets the part to filled before it is sized and activated.
        /// </summary>
        public void Init (Vector2 size) {
            InitHole (false);

            _renderer.Size = size;
            gameObject.SetActive (true);
        }

        public void InitHole (bool isHole) {
            _isHole = isHole;
            _renderer.Texture = _isHole ? _empty : _filled;
        }

        public void Move (float yMove) {
            Vector3 pos = transform.position;
            pos.y += yMove;
            transform.position = pos;
        }

        /// <summary>
        /// The bounds are strict: a center of 100 and a height of 50 cover 75 to 125 exclusive. A
        /// height exactly on the boundary between two parts falls in neither.
        /// </summary>
        public bool Contains (float yPos) {
            return transform.position.y - _renderer.Size.y / 2 < yPos && yPos < transform.position.y + _renderer.Size.y / 2;
        }
    }
}
