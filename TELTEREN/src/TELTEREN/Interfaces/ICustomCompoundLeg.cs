/*
 * One leg of a custom compound: its order side, contract and quantity, all read-only.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICustomCompoundLeg
    {
        OrderSide Side { get; }
        IContract Contract { get; }
        int Quantity { get;  }

        new string ToString();
    }
}
