/*
 * COM collection of commands keyed only by int, with no string lookup. It also exposes
 * CreateCommand and Pending, each returning one particular command.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICommandList : IEnumerable
    {
        ICommand CreateCommand { get; }
        ICommand Pending { get; }
        /// <summary>
        /// DispId -4 exposes _NewEnum as the COM enumerator.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        ICommand First { get; }
        ICommand Last { get; }
        bool ContainsKey(int key);
        ICommand GetByIndex(int Index);
        new string ToString();

        ICommand ItemByIndex(int key);
        int IndexOf(ICommand item);
        ICommand Item(int key);
        int KeyByIndex(int indx);
    }
}
