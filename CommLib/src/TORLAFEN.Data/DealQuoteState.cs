/*
 * Deal quote states numbered 0 to 4; an unset field reads as None.
 */
namespace TORLAFEN.Data {
    public enum DealQuoteState {
        None,
        Active,
        Expired,
        Cancelled,
        Rejected
    }
}
