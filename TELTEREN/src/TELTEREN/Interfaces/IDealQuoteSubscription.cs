/*
 * Parameters of a deal quote subscription: contract and swap-to contract with their two
 * quantities, side, currency, start and end, interval and subscription type.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IDealQuoteSubscription
    {
        //DealQuoteSubscription
        int Quantity { get; }
        int Quantity2 { get; }
        /// <summary>
        /// The interval is exposed twice, as this double and as the int IntInterval.
        /// </summary>
        double Interval { get; }
        int ID { get; }
        OrderSide Side { get; }
        IContract SwapToContract { get; }
        IContract Contract { get; }
        ICurrency Currency { get; }
        double Start { get; }
        double End { get; }
        int IntInterval { get; }
        bool IgnoreSessionBoundaries { get; }
        bool Updatable { get; }
        SubscriptionType Type { get; }

        new string ToString();
    }
}
