/*
 * Read-only COM view of one version of an order. It carries the same order fields that OrderDraft
 * sets, plus ExchangeOrderID and a link back to its IOrder; Order.Versions returns these.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IVersion
    {
        IOrder Order { get; }
        int ID { get; }
        int Quantity { get; }
        OrderType Type { get; }
        double Price { get; }
        double Price2 { get; }
        OrderFlags Flags { get; }
        string Comments { get; }
        double Start { get; }
        double End { get; }
        ExecInst ExecInst { get; }
        TradingSession TradingSession { get; }
        string ExchangeOrderID { get; }

        new string ToString();
    }
}
