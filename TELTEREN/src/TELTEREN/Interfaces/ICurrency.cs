/*
 * A currency for COM clients: name, ID, current price, default flag, and ordering against another
 * currency through CompareTo.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICurrency
    {
        double CurrentPrice { get; }
        bool IsDefault { get; }
        string Name {  get; }
        int ID { get; }
        int CompareTo(ICurrency other);

       
        new string ToString();
    }
}
