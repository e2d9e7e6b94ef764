/*
 * Indexed position list exposing just Count, Item and ToString.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IPositionList
    {
        int Count { get; }
        new string ToString();

        IPosition Item(int index);
    }
}
