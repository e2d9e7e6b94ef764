/*
 * Locking filter for lookups: None 0 is the default, Locked 1, Unlocked 2.
 */
namespace TORLAFEN.Data {
    public enum SymbolLookupCriteriaLockingType {
        None,
        Locked,
        Unlocked
    }
}
