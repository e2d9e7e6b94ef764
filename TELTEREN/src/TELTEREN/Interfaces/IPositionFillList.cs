/*
 * Indexed list of position fills, read only through Count and Item.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IPositionFillList
    {
        int Count { get; }
        new string ToString();

        IPositionFill Item(int index);
    }
}
