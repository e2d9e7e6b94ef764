/*
 * Failure reasons numbered 0 to 4; None is the zero default.
 */
namespace TORLAFEN.Data {
    public enum FailReason {
        None,
        InvalidUserOrPassword,
        UserDisabled,
        SoftwareNotPermitted,
        ServerError
    }
}
