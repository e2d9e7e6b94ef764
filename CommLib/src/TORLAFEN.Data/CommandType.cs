/*
 * Command kinds; None is 0, so an unset field reads as None.
 */
namespace TORLAFEN.Data {
    public enum CommandType {
        None,
        Create,
        Modify,
        Cancel
    }
}
