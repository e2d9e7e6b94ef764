/*
 * Read-only COM view of a data subscription: its contract, start and end as doubles, interval as
 * both double and int, flags and type; the tick, bar and histogram events carry it.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ISubscription
    {
        int ID { get; }
        IContract Contract { get; }
        double Start { get; }
        double End { get; }
        double Interval { get; }
        int IntInterval { get; }
        bool IgnoreSessionBoundaries { get; }
        bool Updatable { get; }
        SubscriptionType Type { get; }

        new string ToString();
    }
}
