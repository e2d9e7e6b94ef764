/*
 * Three trigger sources numbered 0 to 2, with Last as the default.
 */
namespace TORLAFEN.Data {
    public enum TriggerType {
        Last,
        Bid,
        Ask
    }
}
