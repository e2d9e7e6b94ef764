using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    /// <summary>
    /// Represents an execution (partial or complete) against a specific order.
    /// Fills represent transactions in the back-end, and each execution is broken up
    /// into pieces while it is in from the pit. This is a convenient way to track actual fills against an order,
    /// rather than opening up the position objects.
    /// </summary>
    [ComVisible(true)]
    public interface IFill
    {
        int Quantity { get; }
        double Price { get; }
        string Comments { get; }
        double Timestamp { get; }
        bool Active { get; }
        double Commission { get; }
        
        FillType Type { get; }
        IContract Contract { get; }
        // readonly
         IOrder OsmChild { get; }
        /// <summary>
        /// Fill data uses IFillExtendedData, a different type from the IExtendedData on order
        /// drafts.
        /// </summary>
        IFillExtendedData ExtData { get; }
        IOrder Order { get; }
        int ID { get; }

        /// <summary>
        /// Declared so COM clients can call ToString.
        /// </summary>
        new string ToString();
    }
}
