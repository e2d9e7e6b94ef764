/*
 * Equity option series types: Standard is 0, Weekly 1 and Quarterly 2.
 */
namespace TORLAFEN.Data {
    public enum EquityOptionsType {
        Standard,
        Weekly,
        Quarterly
    }
}
