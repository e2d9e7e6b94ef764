/*
 * String-to-string property collection for COM, where keys and values are both strings. Unlike the
 * other lists it has neither IndexOf nor an enumerator.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IPropertyList
    {
        int Count { get; }
        string First { get; }
        string Last { get; }
        bool ContainsKey(string key);
        string GetByIndex(int Index);
        new string ToString();

        string Item(string key);
        string ItemByIndex(int key);
        string KeyByIndex(int indx);
    }
}
