/*
 * Sizes its renderer to one board cell and places itself at a given cell's position, at a fixed
 * serialized depth; WAM_Main puts one in board row 0 of each column.
 */
using CustomTools;
using MemoryManagement;
using UnityEngine;

namespace ixvito {
    public class WAM_MiseryCache : UnityPoolObject {
        [SerializeField] private int _depth = 0;
        [SerializeField] private MyRenderer _renderer = null;

        public void Init(Vector2i coord) {
            _renderer.Size = Vector2.one * MonoSingleton<GameBoard>.instance.cellSize;
            Vector2 pos = MonoSingleton<GameBoard>.instance.GetCellPosition(coord.x, coord.y);
            transform.position = new Vector3(pos.x, pos.y, _depth);
        }
    }
}
