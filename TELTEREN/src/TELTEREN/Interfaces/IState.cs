/*
 * One order state change: the order, its new OrderState, comments and a timestamp.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IState
    {
        IOrder Order { get; }
        int ID { get; }
        OrderState NewState { get; }
        string Comments { get; }
        double Timestamp { get; }

        new string ToString();
    }
}
