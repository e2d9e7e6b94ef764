/*
 * Order sides numbered 0 to 3; Buy is the zero default.
 */
namespace TORLAFEN.Data {
    public enum OrderSide {
        Buy,
        Sell,
        SellShort,
        BuyToCover
    }
}
