/*
 * Read-only COM list of custom compound legs, with count and index access.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICustomCompoundLegList
    {
        int Count { get; }
        new string ToString();
        ICustomCompoundLeg Item(int index);
    }
}
