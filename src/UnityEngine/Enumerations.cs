/*
 * Names two sizing modes, one automatic and one fixed.
 */
namespace UnityEngine {
    public enum SizeEnum {
        SizeAutomatic,
        SizeFixed,
    }
}
