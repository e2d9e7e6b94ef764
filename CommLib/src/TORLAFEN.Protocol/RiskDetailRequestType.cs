/*
 * Request kinds numbered 0 to 3 with Load as the default; the enum is hidden from editor
 * completion.
 */
using System.ComponentModel;

namespace TORLAFEN.Protocol {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum RiskDetailRequestType {
        Load,
        LoadSubmitted,
        Submit, 
        Approve

    }
}
