/*
 * Subscription actions numbered 0 to 4, with None as the zero default.
 */
namespace TORLAFEN.Protocol {
    public enum SubscribeType {
        None,
        Subscribe,
        Unsubscribe,
        Reset,
        Load
    }
}
