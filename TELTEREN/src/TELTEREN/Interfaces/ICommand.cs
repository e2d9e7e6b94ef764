/*
 * COM view of one command on an order. It holds the type and state, timestamps for the command and
 * its result, the result comments, the owning order, a version and the exchange order ID.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICommand
    {
        double Timestamp { get; }
        CommandType Type { get; }
        CommandState State { get; }
        string ResultComments { get; }
        double ResultTimestamp { get; }
        IVersion Version { get; }
        string TypeState { get; }
        IOrder Order { get; }
        int ID { get; }
        string ExchangeOrderID { get; }

        new string ToString();
    }
}
