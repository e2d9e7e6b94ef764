/*
 * Contract types numbered 0 to 3, with Electronic as the zero default.
 */
namespace TORLAFEN.Data {
    public enum ContractType {
        Electronic,
        Pit,
        Forex,
        Equity
    }
}
