/*
 * COM list of hypothetical orders with Add but no remove; items are read back by index.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IHypoOrderList
    {
        int Count { get; }
        void Add(IHypoOrder item);
        new string ToString();
        IHypoOrder Item(int index);
    }
}
