using System.Runtime.InteropServices;

namespace TELTEREN
{
    /// <summary>
    /// Same as <c>IFloatList</c> except the series of numbers is all in integers,
    /// mainly used for volume.
    /// </summary>

    [ComVisible(true)]
    public interface IIntList
    {
        int Length { get; }
        new string ToString();
        /// <summary>
        /// Items are ints, so a volume above int.MaxValue cannot be represented.
        /// </summary>
        int Item(int index);
    }
}
