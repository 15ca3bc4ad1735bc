/*
 * Pooled character placed either on the board grid or on a poster. Init puts it at a cell with a
 * random jitter and sizes it to one cell, while InitOnPoster sets a local position and size
 * directly. Collide reports the distance from a point and whether the point lies within half the
 * rendered width.
 */
using UnityEngine;
using MyCollection;
using MemoryManagement;

using CustomAnim;
using CustomTools;

namespace ixvito
{
	public class Wanted_Character : UnityPoolObject
	{
        [SerializeField]
        private float _sizeRatio;
        [SerializeField]
        [Range(0, 1)]
        private float _offsetRatio;
        [SerializeField]
        private MyRenderer      _renderer;
        [SerializeField]
        private Wanted_ECharacter   _type;
        [SerializeField]
        private ESkinName       _skinName;
        private Skin            _skin;

        public Wanted_ECharacter type
        {
            get
            {
                return _type;
            }
        }
        public void Init(Vector2i coord, RandomGenerator rand)
        {
            Vector2 t_cellPos = MonoSingleton<GameBoard>.instance.GetCellPosition(coord.x, coord.y);
            _renderer.Size = Vector2.one * MonoSingleton<GameBoard>.instance.cellSize;

            // (NextDouble() * 2) - 1 maps a draw in 0..1 to -1..1; a draw of 0.75 with a ratio of
            // 0.2 and a cell size of 100 shifts x by 0.5 * 0.2 * 100 = 10.
            float t_decalX = (float)(((rand.NextDouble() * 2) - 1) * _offsetRatio);
            t_decalX *= MonoSingleton<GameBoard>.instance.cellSize;
            t_cellPos.x += t_decalX;

            // Y gets its own draw, so the horizontal and vertical jitter are independent.
            float t_decalY = (float)(((rand.NextDouble() * 2) - 1) * _offsetRatio);
            t_decalY *= MonoSingleton<GameBoard>.instance.cellSize;
            t_cellPos.y += t_decalY;

            transform.position = t_cellPos;
        }
        public void InitOnPoster(Vector3 lpos, Vector2 size)
        {
            transform.localPosition = lpos;
            _renderer.Size = size;
        }
        public bool Collide(Vector2 point, out float distance)
        {
            distance = Vector2.Distance(point, transform.position);
            // The distance is output even when there is no hit.
            return distance < _renderer.Size.x / 2;
        }

        public override void OnRelease()
        {
            // Releases the skin, if one is set, before the base release.
            if (_skin != null)
            {
                _skin.Release();
            }
            base.OnRelease();
        }
	}
}
