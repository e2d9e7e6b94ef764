/*
 * Enumerable COM list of users. An entry is reached by integer or string key, by position, or as
 * First or Last, and IndexOf returns a user's position; _NewEnum serves For Each in COM clients.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IUserList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IUser First { get; }
        IUser Last { get; }
        bool ContainsKey(int key);
        IUser GetByIndex(int Index);
        new string ToString();

        IUser Item(string key);
        IUser ItemByIndex(int key);
        int IndexOf(IUser item);
        IUser Item(int key);
        int KeyByIndex(int indx);
    }
}
