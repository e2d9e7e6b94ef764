/*
 * Pairs an order with a numeric ID for COM clients.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IOrderChild
    {
        IOrder Order { get; }
        int ID { get; }
        
        new string ToString();
    }
}
