/*
 * Order types; Market is 0, so an unset field reads as Market.
 */
namespace TORLAFEN.Data {
    public enum OrderType {
        Market,
        Limit,
        Stop,
        StopLimit
    }
}
