/*
 * Session commands: None 0 is the default, Disconnect 1, Block 2.
 */
namespace TORLAFEN.Data {
    public enum LoggedUserSessionCommandType {
        None,
        Disconnect,
        Block
    }
}
