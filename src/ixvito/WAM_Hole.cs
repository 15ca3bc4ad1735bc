/*
 * Pooled hole sprite for a grid board: Init clears its mole reference, sizes both layers to one
 * board cell, and places the hole at the cell one row above the given coordinate.
 */
using UnityEngine;
using MyCollection;
using MemoryManagement;

using CustomAnim;
using CustomTools;

namespace ixvito
{
	public class WAM_Hole : UnityPoolObject
	{
        public WAM_Mole     Mole;

        [SerializeField]
        private MyRenderer  _holeFront;
        [SerializeField]
        private MyRenderer  _holeBack;

        public void Init(Vector2i coord)
        {
            Mole = null;
            Vector2 t_holeSize = Vector2.one * MonoSingleton<GameBoard>.instance.cellSize;
            _holeFront.Size = t_holeSize;
            _holeBack.Size = t_holeSize;
            
            Vector2 t_pos = MonoSingleton<GameBoard>.instance.GetCellPosition(coord.x, coord.y + 1);
            // z grows by 40 per row, so coord.y = 2 gives z = 80.
            int zpos = coord.y * 40;
            transform.position = new Vector3(t_pos.x, t_pos.y, zpos);
        }
	}
}
