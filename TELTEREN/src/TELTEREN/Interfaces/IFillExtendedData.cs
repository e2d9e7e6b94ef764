using System.Runtime.InteropServices;

namespace TELTEREN
{
    /// <summary>
    /// Extended data for a particular fill. Conveniently stores the OSM/LOSM data that might be associated
    /// with a fill.
    /// </summary>
    [ComVisible(true)]
    public interface IFillExtendedData
    {
        IFill Fill { get; }
        IOrder OsmChild { get; }
        
        /// <summary>
        /// Clone returns this interface, not IExtendedData; the two types are not related here.
        /// </summary>
        IFillExtendedData Clone();

         new string ToString();
    }
}
