/*
 * Read-only COM record of a volume at a price, with a timestamp held as a double.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IVolPrice
    {
        int Volume { get; }
        double Price { get; }
        double TimeStamp { get; }

        new string ToString();
    }
}
