/*
 * Order states numbered 0 to 7 in declaration order; None is the default.
 */
namespace TORLAFEN.Data {
    public enum OrderState {
        None,
        Sent,
        Accepted,
        Working,
        Held,
        Completed,
        Cancelled,
        Rejected
    }
}
