/*
 * COM view of a route: name, ID and ToString.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IRoute
    {
        string Name { get; }
        int ID { get; }

        new string ToString();
    }
}
