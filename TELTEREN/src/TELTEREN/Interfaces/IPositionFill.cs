/*
 * Position fill view linking a source fill and a previous position; Quantity and Price are
 * writable, and AbsQuantity is read-only.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IPositionFill
    {
        int AbsQuantity { get; }
        IFill SourceFill { get; }
        IVolPrice SourcePreviousPosition { get; }
        int Quantity { get; set; }
        double Price { get; set; }

        new string ToString();
    }
}
