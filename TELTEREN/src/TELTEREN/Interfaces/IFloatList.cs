using System.Runtime.InteropServices;

namespace TELTEREN
{
    /// <summary>
    /// In order to make fast data-transfer calls, this wrapper efficiently stores and
    /// retrieves a series of floating-point prices. Use Length and 
    /// the [] operator to iterate through the series of data, and not
    /// the client-side indexer. The indexes are done on the program side, 
    /// and it is very inefficient to index the COM object itself.
    /// </summary>

    [ComVisible(true)]
    public interface IFloatList
    {
        int Length { get; }
        new string ToString();
        /// <summary>
        /// Items are single precision, about seven significant digits, so prices of high-priced
        /// contracts may lose their last decimals.
        /// </summary>
        float Item(int index);
    }
}
