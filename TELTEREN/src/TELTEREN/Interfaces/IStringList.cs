/*
 * Indexed string list whose size property is Length, not Count.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IStringList
    {
        int Length { get; }
        new string ToString();
        string Item(int index);
    }
}
