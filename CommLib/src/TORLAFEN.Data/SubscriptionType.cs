/*
 * Subscription kinds numbered 0 to 9; Quote is the zero default.
 */
namespace TORLAFEN.Data {
    public enum SubscriptionType {
        Quote,
        DOM,
        Tick,
        Bar,
        TickBar,
        VolumeBar,
        RangeBar,
        History,
        Histogram,
        DealQuote
    }
}
