/*
 * A hypothetical position on a contract, bounded by settable minimum and maximum net quantities.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IHypoPosition
    {
        IContract Contract { get; set; }
        int MinHypoNet {get; set; }
        int MaxHypoNet { get; set; }
        
        new string ToString();
    }
}
