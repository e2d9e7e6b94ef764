/*
 * Read-only COM view of a user: name, integer ID and online flag; OnUserStatusChanged and
 * OnUserMessage pass it.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IUser
    {
        string Name { get; }
        int ID { get; }
        bool Online { get; }

        new string ToString();
    }
}
