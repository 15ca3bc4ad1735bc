namespace UnityEngine {
    public enum AlignHorizontalEnum {
        AlignLeft,
        AlignRight,
        AlignCenter,
    }

    public enum AlignVerticalEnum {
        AlignTop,
        AlignBottom,
        AlignMiddle,
    }

    public enum FlipEnum {
        FlipNone,
        FlipHorizontal,
        FlipVertical,
        FlipBoth,
    }

    public enum SizeEnum {
        SizeAutomatic,
        SizeFixed,
    }
}
