/*
 * List of hypothetical positions that can be added to and counted but not indexed.
 */
using System.Runtime.InteropServices;
namespace TELTEREN
{
    [ComVisible(true)]
    public interface IHypoPositionList
    {
        int Count { get; }
        void Add(IHypoPosition hypoPos);
        
        new string ToString();
    }
}
