/*
 * A bubble that touches cannot harm. When a token with nonzero damage hits it while it has more
 * than one life, it dies and asks for virus copies, each with its life minus one, in every
 * neighbouring cell that lies inside the grid.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class EBubbleVirus : EBubbleBase
    {
        public EBubbleVirus()
        {
        }

        public EBubbleVirus (DBubble data) 
        {
	        Init(data);
	    }

        public EBubbleVirus (IBubble bb) : base (bb)
		{
		}

		#region BUBBLE INTERFACE
		public override EBubbleType type
		{
			get { return EBubbleType.Virus; }
		}

        protected override bool __hitable { get { return false; } }

        protected override bool __alive { get { return life > 0; } }

        protected override bool __isCollidable { get { return alive; } }

        protected override bool __obstacle { get { return false; } }

        protected override bool __destroyTokenOnCollision { get { return true; } }

        protected override bool __toRemove { get { return !this.alive; } }

        #endregion

        private void Spread()
        {
            var neigbors = new System.Collections.Generic.List<Vector2i>();
            
            neigbors.Add(this.coord + Vector2i.left);
            neigbors.Add(this.coord + Vector2i.right);
            neigbors.Add(this.coord + Vector2i.top);
            neigbors.Add(this.coord + Vector2i.bottom);

            for (int i = 0; i < neigbors.Count; i++)
            {
                if (MonoSingleton<GameBoard>.instance.IsInGrid(neigbors[i]))
                {
                    // Spawning goes through InGameBubbleSpawner with state None.
                    MonoSingleton<InGameBubbleSpawner>.instance.AskForSpawn(this.type, EBubbleStateType.None, _life, neigbors[i]);
                }
            }
        }

        /// <summary>
        /// Only the sign of damage counts, so any positive damage removes exactly one life.
        /// Example: life 3 drops to 2, copies with life 2 are requested around it, its own life is
        /// set to 0 and true is returned. Life 1 drops to 0, nothing spreads and false is returned.
        /// </summary>
        public bool TakeDamage(int damage)
        {
            if (!this.alive || damage == 0)
                return false;
            
            _life -= (int)Mathf.Sign(damage);

            if (_life > 0)
            {
                Spread();
                _life = 0;
                return true;
            }

            _life = 0;
            return false;
        }

        protected override bool __OnHitFromToken (IBubbleToken token)
		{
			return TakeDamage(token.damage);
		}

		protected override bool __OnHitFromTouch ()
		{
			return false;
		}
    }
}
