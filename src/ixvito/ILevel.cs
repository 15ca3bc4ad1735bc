/*
 * Level grid contract: bubble list, dimensions, and lookups by position or by column and row.
 */
namespace ixvito
{

    public interface ILevel
    {
        BubbleList bubbles { get; }

        int width { get; }
        int height { get; }

        IBubble FindAtXY(int x, int y);
        IBubble FindAtXY(CustomTools.Vector2i pos);
        IBubble FindAtColRow(int col, int row);
    }

}
