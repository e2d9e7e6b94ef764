/*
 * Commission categories numbered 0 to 3, with Broker as the zero default.
 */
namespace TORLAFEN.Data {
    public enum CommissionType {
        Broker,
        Exchange,
        Clearing,
        NFA
    }
}
