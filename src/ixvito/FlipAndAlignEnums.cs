/*
 * Flip and alignment options; the flip values act as two bits, with FlipBoth 3 being
 * FlipHorizontal 1 combined with FlipVertical 2.
 */
namespace ixvito
{
    public enum FlipEnum { FlipNone=0, FlipHorizontal=1, FlipVertical=2, FlipBoth=3 }

    public enum AlignVerticalEnum { AlignTop, AlignBottom, AlignMiddle }

    public enum AlignHorizontalEnum { AlignLeft, AlignRight, AlignCenter }
}
