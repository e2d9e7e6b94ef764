/*
 * Indexed chat message list with no enumerator, so access goes through Item.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IChatMessages
    {
        int Count { get; }
        new string ToString();

        IChatMessage Item(int index);
    }
}
