/*
 * Lookup operators And 0, Or 1 and Not 2; And is the default.
 */
namespace TORLAFEN.Data {
    public enum SymbolLookupOperator {
        And,
        Or,
        Not
    }
}
