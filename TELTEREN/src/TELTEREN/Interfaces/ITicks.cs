/*
 * Tick data held as separate COM lists: timestamps, prices, volumes, and bid and ask prices.
 * OnTicksReceived delivers it.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ITicks
    {
        IDateTimeList Timestamps { get; }
        IFloatList Prices { get; }
        IIntList Volumes { get; }
        IFloatList BidPrices { get; }
        IFloatList AskPrices { get; }

        new string ToString();
    }
}
