/*
 * Laser bubble variant that reports type VLaser and supplies a VLaser token, cast to ETokenLaser,
 * for EBubbleLaser to fire when it dies.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
	public class EBubbleVLaser : EBubbleLaser
	{
		
		public EBubbleVLaser()
        {
        }
        

        public override EBubbleType type
        {
            get { return EBubbleType.VLaser; }
        }

        protected override ETokenLaser ConstructLaser()
        {
            
            return (ETokenLaser)MonoSingleton<TokenArray>.instance.Allocate(ETokenType.VLaser, true);

        }

    }
}
