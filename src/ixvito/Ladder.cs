/*
 * A scrolling column of ladder parts. Init creates any missing parts, sizes them to the given area
 * and stacks them upward from the bottom. Actualize moves every part by the same amount.
 * CheckForEnd moves the lowest part back on top once it has passed a bottom limit, and
 * SetActiveLast can turn that top part into a hole. PlayerOnLadder reports whether a height falls
 * on a part that is not a hole.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ixvito {
    public class Ladder : MonoBehaviour {
        [SerializeField]
        private LadderPart _model;

        [SerializeField]
        private float _scrollSpeed;

        float _yOffset;
        float _xOffset;
        float _yBot;

        [SerializeField]
        private int _lines = 15;
        List<LadderPart> _parts = new List<LadderPart> ();


        /// <summary>
        /// Offset from the center by twice the part width on each side.
        /// </summary>
        public float leftBorder {
            get {
                return transform.position.x - _xOffset * 2;
            }
        }

        public float rightBorder {
            get {
                return transform.position.x + _xOffset * 2;
            }
        }


        /// <summary>
        /// Part height is the area height over _lines - 1. With height 700 and 15 lines, each part
        /// is 50 high, the first is centered 25 above the bottom, and the stack reaches one part
        /// past the top. _yBot lies half a part below the bottom.
        /// </summary>
        public void Init (Vector2 center, Vector2 size) {
            // Parts are only ever added, so later Init calls reuse the ones already created.
            if (_parts.Count < _lines) {
                int count = _parts.Count;
                for (int i = count; i < _lines; i++) {
                    _parts.Add (Instantiate ());
                }
            }

            transform.position = center;

            Vector2 partSize = new Vector2 (size.x, size.y / (_lines - 1));
            Vector2 firstPartPos = center - new Vector2 (0, size.y / 2);
            _yBot = firstPartPos.y - partSize.y / 2;
            _xOffset = partSize.x;
            _yOffset = partSize.y;
            firstPartPos.y += partSize.y / 2;

            for (int i = 0; i < _parts.Count; i++) {
                _parts[i].Init (partSize);
                _parts[i].transform.position = firstPartPos + new Vector2 (0, partSize.y) * i;
            }
        }

        public void Actualize (float dt, float difficulty) {
            // scrollSpeed counts in parts per second. dt 0.02, speed 2, part height 50 and
            // difficulty 1 move the parts by 2, in the direction given by the sign.
            float moveInY = dt * _scrollSpeed * _yOffset * difficulty;

            for (int i = 0; i < _parts.Count; i++) {
                _parts[i].Move (moveInY);
            }
        }

        /// <summary>
        /// Needs Init first, because it reads the first part. At most one part is recycled per
        /// call: it moves to the end of the list and goes one part above the former top. The return
        /// value tells whether that happened.
        /// </summary>
        public bool CheckForEnd () {
            float yPos = _parts[0].transform.position.y;

            if (yPos < _yBot) {
                LadderPart part = _parts[0];
                _parts.RemoveAt (0);
                _parts.Add (part);
                // After the Add, index Count - 2 is the part that was on top.
                part.transform.position = _parts[_parts.Count - 2].transform.position;
                part.Move (_yOffset);
                return true;
            }

            return false;
        }

        /// <summary>
        /// true shows the top part filled, and false makes it a hole.
        /// </summary>
        public void SetActiveLast (bool state) {
            _parts[_parts.Count - 1].InitHole (!state);
        }

        private LadderPart Instantiate () {
            LadderPart part = Object.Instantiate<LadderPart> (_model);
            part.transform.parent = this.transform;
            return part;
        }

        /// <summary>
        /// The first part whose span contains the height decides. A height outside every part
        /// counts as off the ladder.
        /// </summary>
        public bool PlayerOnLadder (float yPos) {
            for (int i = 0; i < _parts.Count; i++) {
                if (_parts[i].Contains (yPos)) {
                    return !_parts[i].isHole;
                }
            }

            return false;
        }
    }
}
