/*
 * A pooled obstacle made of a bottom column and a top column of tiles with a gap of `hole` rows
 * between them. Init places it and builds both meshes and rect colliders, and returns the gap
 * centre, which the generator uses for coin placement. Move scrolls it sideways and keeps the
 * colliders in step. Collide does a rect test first and then a circle distance test. IsPassed
 * reports a pass only once.
 */
using UnityEngine;
using CustomTools;
using MemoryManagement;


namespace ixvito
{
    public class FlappyWall : UnityPoolObject
    {
        [SerializeField] TiledMesh _bottomWall;
        [SerializeField] TiledMesh _topWall;
        [SerializeField] float _depth;

        Rect _botCollider;
        Rect _topCollider;

        bool _passed;

        /// <summary>
        /// Gap row the wall was built with, read back by the generator to choose the next gap.
        /// </summary>
        int _row = 5;


        public int row { get { return _row; } }



        public Vector2 Init(Vector2 position, int row, int hole)
        {
            _passed = false;
            transform.position = position;
            return SetSize(row, hole);
        }

        Vector2 SetSize(int row, int hole)
        {
            _row = row;

            int rows = GameBoard.instance.rows;

            Vector2 size = GameBoard.instance.gameWindow.size;
            size.x /= GameBoard.instance.columns;
            size.y /= GameBoard.instance.rows;
            
            // Example: 10 rows, row 5 and hole 3 give holeTop 2, holeBot 1, 4 bottom rows and
            // 10-4-3 = 3 top rows, which adds up to 10.
            int holeTop = Mathf.CeilToInt(hole / 2.0f);
            int holeBot = hole - holeTop;

            int rowsBot = row - holeBot;
            int rowsTop = rows - rowsBot - hole;

            // Tiles use the cell height for both axes, so each column is one cell height wide.
            _bottomWall.GenerateMesh(new Vector2(size.y, size.y), new Vector2i(1, rowsBot), Vector2.zero);
            _topWall.GenerateMesh(new Vector2(size.y, size.y), new Vector2i(1, rowsTop), Vector2.zero);

            Vector2 boxSizeTop = new Vector2(size.y, size.y * rowsTop);
            Vector2 boxSizeBot = new Vector2(size.y, size.y * rowsBot);

            _bottomWall.transform.localPosition = new Vector3(0, 0);
            // The top column starts above the bottom rows and the gap.
            _topWall.transform.localPosition = new Vector3(0, (rowsBot + hole) * size.y);

            // Colliders take the children's world positions, so the parent must already be placed,
            // which Init does before calling this.
            _botCollider = new Rect(_bottomWall.transform.position, boxSizeBot);
            _topCollider = new Rect(_topWall.transform.position, boxSizeTop);

            SetDepth();

            // Returns the bottom column's centre x and the y half way between the two colliders;
            // for example bottom at y 0, cell 1, 4 bottom rows and top starting at 7 give y 5.5.
            return new Vector2() { x = _botCollider.center.x, y = (_botCollider.yMax + _topCollider.yMin) / 2 };
        }

        public bool Move(float xMove)
        {
            Vector3 pos = transform.position;
            pos.x += xMove;
            transform.position = pos;

            float xT = transform.position.x;
            // Once the wall is more than a window width left of the window, it destroys its
            // GameObject and returns false so the generator drops it.
            float xE = GameBoard.instance.gameWindow.min.x - GameBoard.instance.gameWindow.size.x;
            if (xT < xE)
            {
                Destroy(gameObject);
                return false;
            }

            _botCollider.position = _bottomWall.transform.position;
            _topCollider.position = _topWall.transform.position;

            SetDepth();

            return true;
        }

        public bool Collide(Rect bounds, Vector3 center, float radius, out Vector2 collisionPoint)
        {
            collisionPoint = Vector2.zero;
            // The rect overlap is a broad test; a hit needs the closest point on a rect to lie
            // within radius of the circle centre.
            bool botOverlaps = _botCollider.Overlaps(bounds);
            bool topOverlaps = _topCollider.Overlaps(bounds);

            if (!botOverlaps && !topOverlaps)
            {
                return false;
            }

            if (botOverlaps)
            {
                collisionPoint = MathHelper.ClosestPointToRect(_botCollider, center);
                float distance = Vector2.Distance(collisionPoint, center);

                if (distance < radius)
                {
                    return true;
                }
            }

            if (topOverlaps)
            {
                collisionPoint = MathHelper.ClosestPointToRect(_topCollider, center);
                float distance = Vector2.Distance(collisionPoint, center);

                if (distance < radius)
                {
                    return true;
                }
            }

            return false;
        }

        void SetDepth()
        {
            // z is forced back to _depth after each placement and move.
            Vector3 pos = transform.position;
            pos.z = _depth;
            transform.position = pos;
        }

        public bool IsPassed(float xPlayer)
        {
            // Returns true only on the first call after the player's x passes the top collider's
            // right edge, and false from then on.
            return _passed ? false : _passed = xPlayer > _topCollider.max.x;
        }

        void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(_botCollider.center, _botCollider.size);
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(_topCollider.center, _topCollider.size);
        }
    }
}
