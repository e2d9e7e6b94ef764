/*
 * Read-only COM list that exposes its Length and an int for each index.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IUintList
    {
        int Length { get; }
        new string ToString();
        int Item(int index);
    }
}
