using System.Runtime.InteropServices;

namespace TELTEREN
{
    /// <summary>
    /// Same as <c>IFloatList</c> except it is only used for lists
    /// of timestamps.
    /// </summary>

    [ComVisible(true)]
    public interface IDateTimeList
    {
        int Length { get; }
        new string ToString();
        /// <summary>
        /// Timestamps come back as doubles, unlike the float items of IFloatList.
        /// </summary>
        double Item(int index);
    }
}
