/*
 * Indestructible Magma token that moves in fixed steps and collides at a single point.
 * SetDirection stores the direction and derives the step offset, Actualize and ReverseActualize
 * move the center forward or back by that offset, and Collide compares a bubble's center with it
 * exactly.
 */
using UnityEngine;
using CustomTools;
using System.Collections.Generic;

namespace ixvito
{
    public class ETokenMagma : ETokenBase
    {
        private List<Vector2i> _center = new List<Vector2i> { new Vector2i() };
        private Vector2i _direction;
        private Vector2i _move;

        public override ETokenType type { get { return ETokenType.Magma; } }

        public override bool instantEffect { get { return false; } }

        public override List<Vector2i> colliderPoints { get { return _center; } }

        public override Vector2i center { get { return _center[0]; } }

        public override Vector2i direction { get { return _direction; } }

        /// <summary>
        /// This is the one moving token here that reports itself as indestructible.
        /// </summary>
        public override bool isIndestructible { get { return true; } }

        public override void SetDirection(Vector2i direction)
		{
            _direction = new Vector2i(direction.x, direction.y); // not ref
            int cellSize = GameBoard.instance.cellSize;
            // The per-step move is cellSize / splitMove units, which divides exactly because
            // cellSize is a multiple of splitMove.
            int ratio = (cellSize / GameSpecs.instance.splitMove);
            _move = _direction * ratio;
        }

        public override void Actualize()
        {
            _center[0] += _move;
        }

        public override void ReverseActualize()
        {
            _center[0] -= _move;
        }

        public override bool Collide(IBubble bb)
        {
            return bb.center == _center[0];
        }

        public override void SetPosition(int x, int y)
        {
            _center[0] = new Vector2i(x, y);
        }
    }
}
