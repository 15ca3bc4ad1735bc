/*
 * Overrides ConstructBubble so this BubbleLaser variant builds an EBubbleHLaser.
 */
namespace ixvito
{
    public class BubbleHLaser : BubbleLaser
    {
        protected override EBubbleBase ConstructBubble()
        {
            return new EBubbleHLaser();
        }
    }
}
