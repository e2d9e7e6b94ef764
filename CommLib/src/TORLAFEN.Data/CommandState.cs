/*
 * Command lifecycle states numbered 0 to 3; None is the default zero.
 */
namespace TORLAFEN.Data {
    public enum CommandState {
        None,
        Sent,
        Executed,
        Failed
    }
}
