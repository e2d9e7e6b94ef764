/*
 * Execution instructions numbered 0 to 2, with None as the default.
 */
namespace TORLAFEN.Data {
    public enum ExecInst {
        None,
        AON,
        NotHeld
    }
}
