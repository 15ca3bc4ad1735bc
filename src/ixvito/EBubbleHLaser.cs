/*
 * Laser bubble variant that reports type HLaser and supplies an HLaser token, cast to ETokenLaser,
 * for EBubbleLaser to fire when it dies.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
	public class EBubbleHLaser : EBubbleLaser
	{
		
		public EBubbleHLaser()
		{
			
		}


        public override EBubbleType type
        {
            get { return EBubbleType.HLaser; }
        }

        protected override ETokenLaser ConstructLaser()
        {

            return (ETokenLaser)MonoSingleton<TokenArray>.instance.Allocate(ETokenType.HLaser, true);

        }

    }
}
