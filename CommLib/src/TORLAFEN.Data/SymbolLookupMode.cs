/*
 * Symbol matching modes: AnyInclusion is 0 and ExactMatch is 2.
 */
namespace TORLAFEN.Data {
    public enum SymbolLookupMode {
        AnyInclusion,
        StartsWith,
        ExactMatch
    }
}
