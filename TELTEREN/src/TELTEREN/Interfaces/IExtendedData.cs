using System.Runtime.InteropServices;


namespace TELTEREN
{
    /// <summary>
    /// A contract that passes user-data back and forth in order orders. This is a flexible object used to
    /// pass OSM/LOSM data provided by TORLAFEN from the back-end, and it can also hold user data if necessary.
    /// </summary>
    [ComVisible(true)]
    public interface IExtendedData
    {
        /// <summary>
        /// Clone returns the interface type, so callers can copy the data without knowing the
        /// concrete class.
        /// </summary>
        IExtendedData Clone();

         new string ToString();
    }
}
