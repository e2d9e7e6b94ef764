/*
 * Instrument kinds numbered 0 to 8; Unknown is the zero default value.
 */
namespace TORLAFEN.Data {
    public enum ContractKind {
        Unknown,
        Future,
        Option,
        Equity,
        EquityOption,
        Forex,
        ForexForward,
        Index,
        Continuous
    }
}
