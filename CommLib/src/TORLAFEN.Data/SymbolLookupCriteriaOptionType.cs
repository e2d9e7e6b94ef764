/*
 * Option filter values: Any is 0 and the default, Call 1, Put 2.
 */
namespace TORLAFEN.Data {
    public enum SymbolLookupCriteriaOptionType {
        Any,
        Call,
        Put
    }
}
