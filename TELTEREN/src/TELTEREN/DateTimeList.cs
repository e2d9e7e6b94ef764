/*
 * Presents a native date list to COM as a read-only sequence with a length and indexed access,
 * converting each element on read.
 */
using System.Runtime.InteropServices;
using TORLAFEN.API.Bases;

namespace TELTEREN
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007F3014E40")]
    public class DateTimeList : IDateTimeList
    {
        internal TORLAFEN.API.Bases.DateTimeList _native = new TORLAFEN.API.Bases.DateTimeList();

        public DateTimeList() { }
        public DateTimeList(TORLAFEN.API.Bases.DateTimeList init) { _native = init; }

        public int Length { get { return _native.Length; } }

        public override string ToString() { return _native.ToString(); }

        /// <summary>
        /// Bounds are checked only by the native indexer; the result counts days from the OLE
        /// Automation epoch, with the time of day as the fraction, so noon adds 0.5.
        /// </summary>
        public double Item(int index) { return _native[index].ToOADate(); }
    }
}
