using System.Runtime.InteropServices;

namespace TELTEREN
{
    /// <summary>
    /// A data-structure containing the current price/volume histogram available for this contract.
    /// The histogram is updated every 5 minutes with current-day volume totals.
    /// </summary>
    [ComVisible(true)]
    public interface IHistogram
    {
        int Count { get; }
        int TotalVolume { get; }
        double WeighedAverage { get; }
        int MaxVolume { get; }
        float GetPriceAt(int index);
        int GetVolumeAt(int index);
        /// <summary>
        /// The price argument is a float. A double narrowed to float can differ from the level the
        /// caller intended.
        /// </summary>
        int GetVolumeAtPrice(float price);
        new string ToString();
    }
}
