/*
 * A hypothetical order whose contract, side and quantity are all settable, held in the Orders list
 * of a margin calculator request.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IHypoOrder
    {
        IContract Contract { get; set; }
        OrderSide Side { get; set; }
        Int32 Qty { get; set; }
        
        new string ToString();
    }
}
