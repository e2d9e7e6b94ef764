/*
 * One leg of a contract: its contract, quantity and a double weight.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ILeg
    {
        IContract Contract { get; }
        int Quantity { get; }
        double Weight { get; }
        new string ToString();
    }
}
