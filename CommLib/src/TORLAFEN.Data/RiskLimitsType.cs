/*
 * Risk limit modes: None 0 is the default, Compliance 1, Trader 2.
 */
namespace TORLAFEN.Data {
    public enum RiskLimitsType {
        None,
        Compliance,
        Trader
    }
}
