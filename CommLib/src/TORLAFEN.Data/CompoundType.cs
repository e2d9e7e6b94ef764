/*
 * Compound strategy shapes; None is 0 and Custom is the last value, 6.
 */
namespace TORLAFEN.Data {
    public enum CompoundType {
        None,
        Calendar,
        Butterfly,
        Condor,
        Straddle,
        Strangle,
        Custom
    }
}
