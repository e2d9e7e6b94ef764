/*
 * Change kinds numbered 0 to 4, with None as the zero default.
 */
namespace TORLAFEN.Protocol {
    public enum ChangeType {
        None,
        Add,
        Update,
        Delete,
        Reset
    }
}
