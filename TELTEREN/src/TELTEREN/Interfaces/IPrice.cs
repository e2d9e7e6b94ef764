/*
 * Read-only COM quote snapshot: last trade price, volume and time, total volume, best ask and bid
 * with sizes, open, high and low, change, settlement, open interest, a Pit flag, and option greeks
 * with implied volatility.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IPrice
    {
        double LastPrice { get; }
        int LastVol { get; }
        double LastDateTime { get; }
        int TotalVol { get; }
        double AskPrice { get; }
        int AskVol { get; }
        double BidPrice { get; }
        int BidVol { get; }
        double OpenPrice { get; }
        double HighPrice { get; }
        double LowPrice { get; }
        double Change { get; }
        double ChangePercent { get; }
        double Settlement { get; }
        int OpenInterest { get; }
        bool Pit { get; }
        double Vega { get; }
        double Theta { get; }
        double Gamma { get; }
        double Delta { get; }
        double ImpliedVolatility { get; }

        new string ToString();
    }
}
