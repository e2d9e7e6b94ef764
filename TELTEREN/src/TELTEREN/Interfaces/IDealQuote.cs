/*
 * A deal quote with a string ID, a state, the subscription it belongs to, a validity time and two
 * quote data objects.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IDealQuote
    {
        string ID { get; }
        TORLAFEN.Data.DealQuoteState State { get; }
        IDealQuoteSubscription Subscription { get; }
        //DealQuote
        double ValidUntil { get; }
        IDealQuoteData QuoteData { get; }
        IDealQuoteData QuoteData2 { get; }

        new string ToString();
    }
}
