/*
 * Overrides ConstructBubble so this BubbleLaser variant builds an EBubbleVLaser.
 */
namespace ixvito
{
    public class BubbleVLaser : BubbleLaser
    {
        protected override EBubbleBase ConstructBubble()
        {
            return new EBubbleVLaser();
        }
    }
}
