/*
 * Scene singleton that maps the camera view to a grid of square cells and converts between world
 * positions and grid coordinates. ComputeGameWindow must run first, because ComputeGrid and
 * ComputeCustomGrid size the cells from the game window. GetCellPosition, GetClosestCoordAt and
 * GetCoordAt then depend on the board rect, cell size and center offset that those methods set.
 * Cell size is kept a whole multiple of GameSpecs.splitMove, so the step used by moving tokens,
 * cellSize / splitMove, is an integer.
 */
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public class GameBoard : CustomTools.MonoSingleton<GameBoard>
    {
        [SerializeField]
        private bool _drawGizmos;
        /// <summary>
        /// Padding ratios are fractions of the game window: top and bottom of its height, and side
        /// of its width on each side.
        /// </summary>
        [Range(0f,1f)]
        [SerializeField]
        private float _topPaddingRatio;
        [Range(0f, 1f)]
        [SerializeField]
        private float _botPaddingRatio;
        [Range(0f, 1f)]
        [SerializeField]
        private float _sidePaddingRatio;

        /// <summary>
        /// Written by ComputeCustomGrid and shown read-only in the inspector.
        /// </summary>
        [SerializeField]
        [UnityReadOnly]
        private int _cellSize;
        /// <summary>
        /// Half a cell on both axes; adding it to a cell's lower-left corner gives the cell's
        /// center.
        /// </summary>
        [SerializeField]
        [UnityReadOnly]
        private Vector2i _offsetCenter;

        [SerializeField]
        [UnityReadOnly]
        private Rect _board;
        [SerializeField]
        [UnityReadOnly]
        private Rect _gameWindow;

        private int _columns;
        private int _rows;
        

        public int cellSize { get { return _cellSize; } }
        public Vector2 gameWindowSize
        {
            get { return _gameWindow.size; }
        }

        public Vector2 gameWindowCenter
        {
            get { return _gameWindow.center; }
        }

        public Rect gameWindow
        {
            get { return _gameWindow; }
        }

        public Rect board
        {
			get { return _board; }
        }

        public int columns
        {
            get { return _columns; }
        }

        public int rows
        {
            get { return _rows; }
        }

        public void ComputeGameWindow()
        {
            Camera cam = Camera.main;
            // Viewport (0,0) and (1,1) are the bottom-left and top-right of the camera view, so
            // the window covers the whole visible area in world units.
            Vector2 minWorld = cam.ViewportToWorldPoint(Vector3.zero);
            Vector2 maxWorld = cam.ViewportToWorldPoint(Vector3.one);
            float xSize = maxWorld.x - minWorld.x;
            float ySize = maxWorld.y - minWorld.y;

            _gameWindow = new Rect(minWorld.x, minWorld.y, xSize, ySize);
        }

        /// <summary>
        /// Uses the padding ratios set in the inspector.
        /// </summary>
        public void ComputeGrid(int columns, int rows)
        {
            // Quick method
            ComputeCustomGrid(columns, rows, _botPaddingRatio, _topPaddingRatio, _sidePaddingRatio);
            return;
        }

        public void ComputeCustomGrid(int columns, int rows, float rbotPadding, float rtopPadding, float rsidePadding)
        {
            _columns = columns;
            _rows = rows;

            float x = _gameWindow.size.x;
            float y = _gameWindow.size.y;

            float botPadding = rbotPadding * y;
            float topPadding = rtopPadding * y;
            float sidePadding = rsidePadding * x;

            int splitMove = GameSpecs.instance.splitMove;
            // Sizes are counted in sub-steps: each cell spans splitMove sub-steps.
            int totalGridWidth = splitMove * columns;
            int totalGridHeight = splitMove * rows;
            
            float xAvailable = x - sidePadding * 2f;
            float yAvailable = y - (botPadding + topPadding);

            // Each ratio is world units per sub-step on one axis; the smaller one wins so the grid
            // fits both ways. Example: window 1080x1920 with side 0.05, bottom 0.1, top 0.1,
            // splitMove 4 and 8x10 cells gives xAvailable 972 / 32 = 30.375 and yAvailable 1536 /
            // 40 = 38.4, so cellSize = 30 * 4 = 120.
            float ratioX = xAvailable / totalGridWidth;
            float ratioY = yAvailable / totalGridHeight;
            _board = new Rect();

            if(ratioX < ratioY)
            {
                // Truncating before multiplying keeps cellSize a whole multiple of splitMove.
                _cellSize = ((int)ratioX) * splitMove;
            }
            else
            {
                _cellSize = ((int)ratioY) * splitMove;
            }


            // The board is exactly columns x rows cells; in the example that is 960 by 1200.
            _board.width = _cellSize * columns;
            _board.height = _cellSize * rows;

            // For cellSize 120 this gives (60,60).
            _offsetCenter = (Vector2i)(Vector2.one * (0.5f * cellSize));

            float xGap = x - _board.width;
            // The horizontal gap is split evenly. The vertical gap adds botPadding - topPadding,
            // so the board moves up when bottom padding is larger than top padding. In the example
            // xGap is 120 and yGap is 720, placing the board at window min + (60,360).
            float yGap = y - _board.height + botPadding - topPadding;

            _board.position = (Vector2i)(gameWindow.min + new Vector2(xGap * 0.5f, yGap * 0.5f));
        }

        /// <summary>
        /// Returns the largest square cell, as a float, that fits columns x rows in the full window
        /// with no padding; it also sets _board to an empty rect.
        /// </summary>
        public float ComputeFloatingCell(int columns, int rows)
        {
            float x = _gameWindow.size.x;
            float y = _gameWindow.size.y;
            

            float xRatio = x / columns;
            float yRatio = y / rows;
            _board = new Rect();

            return xRatio < yRatio ? xRatio : yRatio;
        }

        public Vector2i GetCellPosition(int col, int row)
        {
            // Cell corner plus half a cell. With board.min (0,0) and cellSize 120, cell (2,3) is
            // at (300,420).
            return (Vector2i)(_board.min + (Vector2)new Vector2i(col * _cellSize, row * _cellSize) + (Vector2)_offsetCenter);
        }

		/// <param name="isInsideBoard">Should check</param>
		public Vector2i GetClosestCoordAt(Vector2 point, out bool isInsideBoard)
        {
            // Include bounds
            if(!_board.Contains(point))
            {
                // Rect.Contains accepts the min edges but not the max edges, so a point on the top
                // or right border counts as outside.
                isInsideBoard = false;
                return Vector2i.zero;
            }

            isInsideBoard = true;
            point -= _board.min;
            // Subtracting the remainder snaps the point to its cell's lower-left corner. The
            // result is therefore the cell that contains the point, with RoundToInt only absorbing
            // float error. With cellSize 120, local point (250,130) snaps to (240,120) and gives
            // (2,1).
            float modX = (point.x % _cellSize);
            float modY = (point.y % _cellSize);
            point.x -= modX;
            point.y -= modY;
            int x = Mathf.RoundToInt(point.x / _cellSize);
            int y = Mathf.RoundToInt(point.y / _cellSize);
            return new Vector2i(x,y);
        }

		/// <param name="isValidCoord">Should check</param>
		public Vector2i GetCoordAt(Vector2i point, out bool isValidCoord)
        {

            // This succeeds only for a point exactly on a cell center. With board.min (0,0) and
            // cellSize 120, (300,420) becomes (240,360) and maps to (2,3), while (301,420) fails.
            int halfCell = (int)(_cellSize * 0.5f);
            point.x -= ((int)_board.min.x + halfCell);
            point.y -= ((int)_board.min.y + halfCell);

            isValidCoord = point.x % _cellSize == 0 && point.y % _cellSize == 0;
            if (!isValidCoord) 
                return Vector2i.zero;

            Vector2i outCoord = new Vector2i(point.x / _cellSize, point.y / _cellSize);
            // A point one cell below or left of the board passes the modulo test, since -120 % 120
            // is 0, and is rejected here.
            isValidCoord = outCoord.x >= 0 && outCoord.y >= 0 && outCoord.x < _columns && outCoord.y < _rows;

            if (!isValidCoord) 
                return Vector2i.zero;

            return outCoord;
        }

        public  bool IsInGrid(Vector2i coord)
        {
            // Half-open on both axes: valid columns are 0..columns-1 and valid rows are 0..rows-1.
            return (0 <= coord.x && coord.x < _columns && 0 <= coord.y && coord.y < _rows);
        }

        public  bool IsInGameWindow(Vector2 pos)
        {
            return _gameWindow.Contains(pos);
        }

        public bool IsInGameWindow(Rect rect)
        {
            // Overlaps is true for any partial overlap, so a rect straddling the window edge
            // counts as inside.
            return _gameWindow.Overlaps(rect);
        }

        private void OnDrawGizmos()
        {
            if (_drawGizmos)
            {
                
                Gizmos.color = Color.green;
                //2 Vertical
                Vector2 vMin = _board.min;
                Vector2 vMax = new Vector2(_board.xMin, _board.yMax);
                // Draws columns + 1 vertical lines so that both outer edges are included; the
                // horizontal loop below does the same with rows + 1.
                for (int i = 0; i <= _columns; i++)
                {
                    var distance = i * _cellSize;
                    var start = vMin;
                    start.x += distance;
                    var end = vMax;
                    end.x += distance;
                    Gizmos.DrawLine(start, end);
                }
                //2 Horizontal
                Vector2 hMin = _board.min;
                Vector2 hMax = new Vector2(_board.xMax, _board.yMin);

                for (int i = 0; i <= _rows; i++)
                {
                    var distance = i * _cellSize;
                    var start = hMin;
                    start.y += distance;
                    var end = hMax;
                    end.y += distance;
                    Gizmos.DrawLine(start, end);
                }

                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(_gameWindow.center, _gameWindow.size);
            }
        }
    }
}
