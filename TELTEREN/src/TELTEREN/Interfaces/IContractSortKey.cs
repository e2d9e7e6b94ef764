using System.Runtime.InteropServices;

namespace TELTEREN
{
    /// <summary>
    /// A data structure used for sorting contracts in the API.
    /// </summary>
    [ComVisible(true)]
    public interface IContractSortKey
    {
        /// <summary>
        /// Both keys are settable. Changing one after the key is in a sorted collection leaves that
        /// collection out of order.
        /// </summary>
        string BaseSymbol { get; set; }
        int MonthYear { get; set; }

        int CompareTo(IContractSortKey other);

        new string ToString();
    }
}
