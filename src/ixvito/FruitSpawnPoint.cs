/*
 * Places a launch point relative to the game board and fires fruits from it with a random launch
 * force scaled to the cell size.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class FruitSpawnPoint : MonoBehaviour
    {
        #region Editor
        [Range(0, 1)] [SerializeField] private float _ratioPositionX;
        [Range(0, 1)] [SerializeField] private float _ratioPositionY;
        [SerializeField] public Vector2 _forceRange;
        [SerializeField] private float _depth;
        #endregion

        #region Getters/Setters
        public Vector2 forceRange {
            get { return _forceRange; }
        }
        #endregion

        /// <summary>
        /// Inits.
        /// </summary>
        public void Init(float fruitRadius) {
            Rect board = MonoSingleton<GameBoard>.instance.board;
            // from Vector2 to Vector3
            Vector3 pos = new Vector3();
            pos.x = _ratioPositionX * board.width;
            pos.y = _ratioPositionY * board.height;
            // get y min
            float ymin = MonoSingleton<GameBoard>.instance.gameWindow.min.y;
            // reset y to ymin
            Vector3 origin = board.min;
            // The point sits one fruit radius below the game window's bottom, plus the Y ratio of
            // the board height, so with _ratioPositionY 0 a new fruit starts just out of view; X
            // is the board's left edge plus _ratioPositionX of its width.
            origin.y = ymin - fruitRadius;
            Vector3 newPos = origin + pos;
            newPos.z = _depth;
            transform.position = newPos;
        }
        /// <summary>
        /// Inits fruit.
        /// </summary>
        public void InitFruit(Fruit fruit) {
            //fruit position.
            fruit.transform.rotation = transform.rotation;
            float force = Random.Range(_forceRange.x, _forceRange.y);
            // Force is drawn from _forceRange, then multiplied by cell size; e.g. range (8, 10)
            // and cellSize 0.5 give 4 to 5.
            fruit.Init(force * MonoSingleton<GameBoard>.instance.cellSize);
            fruit.transform.position = transform.position;
        }
    }
}
