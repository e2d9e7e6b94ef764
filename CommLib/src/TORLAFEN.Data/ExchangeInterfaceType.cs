/*
 * Interface purpose: Orders is 0, the default, and Prices is 1.
 */
namespace TORLAFEN.Data {
    public enum ExchangeInterfaceType {
        Orders,
        Prices
    }
}
