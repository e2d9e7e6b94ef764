/*
 * Session values are zero or distinct powers of two, and Unspecified is the default.
 */
namespace TORLAFEN.Data {
    public enum TradingSession {
        Unspecified = 0,
        Main = 1,
        PreMarket = 2,
        AfterHours = 4
    }
}
