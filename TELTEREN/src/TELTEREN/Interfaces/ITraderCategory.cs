/*
 * Read-only COM view of a trader category: its name and integer ID.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ITraderCategory
    {
        string Name { get; }
        int ID { get; }

        new string ToString();
    }
}
