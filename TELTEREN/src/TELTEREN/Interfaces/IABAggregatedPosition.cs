/*
 * COM contract for aggregated positions; ToString is redeclared with new so COM clients can call
 * it.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IABAggregatedPosition
    {
        IContract Contract { get; }
        int Quantity { get; }
        double Price { get; }
        double Date { get; }

        new string ToString();
    }
}
