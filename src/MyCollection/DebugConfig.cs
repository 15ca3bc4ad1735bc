/*
 * Holds one global debug flag, true by default.
 */
namespace MyCollection {
    public static class DebugConfig
    {
        public static bool DEBUG  = true;
    }
}
