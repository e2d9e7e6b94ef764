/*
 * Fee kinds, ordered differently from CommissionType, so their numeric values don't correspond.
 */
namespace TORLAFEN.Data {
    public enum FeeType {
        Exchange,
        Clearing,
        NFA,
        Brokerage
    }
}
