/*
 * Enumerable COM list of contract legs with count, first, last and positional access.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ILegList : IEnumerable
    {
        /// <summary>
        /// DispId -4 marks _NewEnum as the COM enumerator.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count {  get; }
        ILeg First { get; }
        ILeg Last { get; }
        ILeg GetByIndex(int index);
        new string ToString();
    }
}
