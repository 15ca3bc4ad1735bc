/*
 * Spawns, scrolls and recycles walls, and the coins placed in their gaps. InitLevel sets up the
 * pool, clears old items, measures the board and places the first wall beyond the right edge.
 * Actualize moves walls and coins, reports each wall passed through onPassed, and adds walls at a
 * fixed spacing. Each new gap row is a bounded random step from the last one. Collide first
 * collects touched coins and then tests the walls.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomTools;
using MemoryManagement;


namespace ixvito
{
    public class FlappyWallGenerator : MonoBehaviour
    {
        [SerializeField, Header("Walls")]
        FlappyWall _model;
        [SerializeField] int _maxDelta;
        /// <summary>
        /// Number of rows left open in each wall's gap.
        /// </summary>
        [SerializeField] int _hole = 1;
        [SerializeField] float _wallSpace;

        /// <summary>
        /// Value of the spawn counter at which a crystal may appear instead of a coin; only that
        /// one wall gets the chance.
        /// </summary>
        [SerializeField]
        int _crystalIndex;
        [SerializeField, Header("Coins"), Range(0f, 1f)] float _coinRate = .5f;
        [SerializeField, Range(0f, 1f)] float _crystalRate = .3f;
        [SerializeField, Range(0f, 1f)] float _coinSizeRatio = .5f;

        float _cellSize;
        float _distanceBetweenWall;
        FlappyWall _last;
        Vector2 _startPos;
        int _passed;
        int _spawned;

        /// <summary>
        /// Spacing between walls is one column width times _wallSpace; for example a width of 9
        /// with 9 columns and _wallSpace 3 gives 3 units.
        /// </summary>
        float popDistance { get { return _distanceBetweenWall * _wallSpace; } }

        List<FlappyWall> _walls = new List<FlappyWall>();
        List<MiniGameMoney> _money = new List<MiniGameMoney>();

        UnityPool _pool;
        CallbackList<int> _onPassed = new CallbackList<int>();

        public IPublicCallList<int> onPassed { get { return _onPassed; } }

        public FlappyWall InitLevel()
        {
            _passed = 0;
            _spawned = 0;
            // Listeners get 0 before anything spawns, so the score display resets.
            _onPassed.Call(_passed);

            _pool = UnityPoolTable.instance.AddPool(_model, 3);
            Clear();

            _cellSize = GameBoard.instance.cellSize;
            _distanceBetweenWall = GameBoard.instance.gameWindow.size.x / GameBoard.instance.columns;

            Vector2 size = GameBoard.instance.gameWindowSize;
            float w = size.x * .2f;
            Vector2 max = GameBoard.instance.gameWindow.max;
            Vector2 min = GameBoard.instance.gameWindow.min;

            // The spawn point is 20% of the window width beyond the right edge, at the window
            // bottom.
            _startPos = new Vector2(max.x + w, min.y);
            // The first gap uses half the rows rounded up, so 9 rows give row 5.
            return GenerateWall(_startPos, (int)Mathf.Ceil(GameBoard.instance.rows / 2f));
        }

        public void Clear()
        {
            for (int i = 0; i < _walls.Count; i++)
            {
                _walls[i].Release();
            }

            _last = null;
            _walls.Clear();

            for (int i = 0; i < _money.Count; i++)
            {
                _money[i].Release();
            }

            _money.Clear();
        }

        FlappyWall AddWall(int row)
        {
            // Needs _last to be set, so InitLevel must have generated the first wall.
            Vector2 pos = _last.transform.position;
            pos.x += popDistance;
            return GenerateWall(pos, row);
        }

        public void Actualize(float moveX, float xPlayer)
        {
            for (int i = 0; i < _walls.Count; i++)
            {
                // A false result means the wall destroyed itself; the index steps back so the next
                // wall is not skipped.
                if (!_walls[i].Move(moveX))
                {
                    _walls.RemoveAt(i);
                    i--;
                }
                else
                {
                    if (_walls[i].IsPassed(xPlayer))
                    {
                        _passed++;
                        _onPassed.Call(_passed);
                    }
                }
            }

            // Coins are released once their right edge is a full window width left of the window.
            float xAbs = GameBoard.instance.gameWindow.min.x - GameBoard.instance.gameWindow.size.x;
            for (int i = 0; i < _money.Count; i++)
            {
                _money[i].Move(moveX, 0);
                if (_money[i].bounds.xMax < xAbs)
                {
                    _money[i].Release();
                    _money.RemoveAt(i);
                    i--;
                }
            }

            // Walls are children of this object, so local x is compared with the spawn x; a large
            // scroll can add several walls in one call.
            while (_startPos.x - _last.transform.localPosition.x > popDistance)
            {
                int row = GetRandomCol(_last.row);
                AddWall(row);
            }
        }

        int GetRandomCol(int prevCol)
        {
            // The lower bound keeps at least one bottom row, and the exclusive upper bound keeps
            // at least one top row. Example: 10 rows, hole 1, previous row 5 and _maxDelta 2 give
            // a=3 and b=7, so the result is 3 to 6.
            int holeTop = Mathf.CeilToInt(_hole / 2.0f);
            int holeBot = _hole - holeTop;
            int a = prevCol - _maxDelta;

            if (a < holeBot + 1)
            {
                a = holeBot + 1;
            }

            int b = prevCol + _maxDelta;
            if (b >= GameBoard.instance.rows - holeTop)
            {
                b = GameBoard.instance.rows - holeTop;
            }

            return UnityEngine.Random.Range(a, b);
        }

        public bool Collide(Rect bounds, Vector3 center, float radius, out Vector2 collisionPoint)
        {
            // Coins touched by the bubble circle are gained and released before walls are tested,
            // so a coin is still collected on a crashing step.
            for (int i = 0; i < _money.Count; i++)
            {
                float distance = Vector2.Distance(center, _money[i].transform.position);

                if (distance < _money[i].radius + radius)
                {
                    _money[i].Gain();
                    _money[i].Release();
                    _money.RemoveAt(i);
                    i--;
                }
            }

            collisionPoint = Vector2.zero;
            // The first wall that reports a hit decides the collision point.
            for (int i = 0; i < _walls.Count; i++)
            {
                if (_walls[i].Collide(bounds, center, radius, out collisionPoint))
                {
                    return true;
                }
            }

            return false;
        }

        FlappyWall GenerateWall(Vector2 position, int row)
        {
            // The cast relies on the pool being built from the FlappyWall model.
            FlappyWall go = (FlappyWall)_pool.GetFreeResource();
            go.transform.parent = transform;
            Vector2 middle = go.Init(position, row, _hole);
            AddCoin(middle);
            _last = go;
            _walls.Add(go);
            return go;
        }

        void AddCoin(Vector2 middle)
        {
            _spawned++;
            MiniGameMoney coin;
            // On the crystal slot a miss on _crystalRate leaves that wall with no money at all;
            // every other wall gets a coin with chance _coinRate.
            if (_spawned == _crystalIndex)
            {
                if (Random.value < _crystalRate)
                {
                    coin = MiniGameCoinManager.instance.GetFreeCrystal();
                }
                else
                {
                    return;
                }
            }
            else
            {
                if (Random.value < _coinRate)
                {
                    coin = MiniGameCoinManager.instance.GetFreeCoin();
                }
                else
                {
                    return;
                }
            }

            // Coin side is a fraction of the window height divided by the columns, the same cell
            // measure the bubble uses.
            float w = _coinSizeRatio * GameBoard.instance.gameWindow.size.y / GameBoard.instance.columns;
            coin.Init(new Vector2(w, w));
            coin.transform.position = middle;
            _money.Add(coin);
        }
    }
}
