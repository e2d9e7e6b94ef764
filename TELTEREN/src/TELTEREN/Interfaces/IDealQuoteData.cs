/*
 * Quote data exposed to COM, holding only a settlement date as a double.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IDealQuoteData
    {
        double SettleDate { get; }

        new string ToString();
    }
}
