/*
 * Read-only COM list of compound leg positions, reached either by contract or by integer index.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICompoundLegPositionList
    {
        ICompoundLegPosition First { get; }
        int Count { get; }
        new string ToString();
        ICompoundLegPosition Item(IContract contract);
        ICompoundLegPosition Item(int index);
       
    }
}
