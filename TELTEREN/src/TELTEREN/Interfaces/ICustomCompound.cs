/*
 * A user-built compound contract. Legs are added through AddLeg with side and quantity, Verify
 * returns a CustomCompoundError for a given order type, and ToContract yields an IContract.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;
using TORLAFEN.API;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICustomCompound
    {
        int ID { get; }
        CompoundType CompoundType { get; }
        ICustomCompoundLegList Legs { get; }
        void AddLeg(IContract Contract, OrderSide Side, int Qty);
        CustomCompoundError Verify(CustomCompoundOrderType orderType);

        IContract ToContract();
        new string ToString();
    }
}
