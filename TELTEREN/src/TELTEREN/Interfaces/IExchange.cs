/*
 * An exchange exposed to COM by name and numeric ID.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IExchange
    {
        string Name { get; } 
        int ID { get; }

        new string ToString();
    }
}
