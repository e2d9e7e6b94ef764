/*
 * Access bits: ReadWrite is 3, the OR of Read 1 and Write 2.
 */
namespace TORLAFEN.Data {
    public enum ChannelAccess {
        Read = 1,
        Write = 2,
        ReadWrite = 3
    }
}
