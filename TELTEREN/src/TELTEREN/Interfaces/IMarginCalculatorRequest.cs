/*
 * Margin calculation input: a settable account plus hypothetical position and order lists, with
 * Check and a read-only RequestID.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IMarginCalculatorRequest
    {
        IAccount Account{ get; set; }
        int RequestID { get; }
        IHypoPositionList Positions { get; }
        IHypoOrderList Orders { get; }
        void Check();

        new string ToString();
    }
}
