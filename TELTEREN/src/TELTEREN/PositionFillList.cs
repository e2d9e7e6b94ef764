/*
 * Wraps a native list of position fills for COM. Count and ToString pass straight through, and
 * Item wraps the native fill at an index in a new PositionFill through Converter.Intf.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-200785081CFD")]
    public class PositionFillList : IPositionFillList
    {
        /// <summary>
        /// Created up front so that a wrapper built with the parameterless constructor has a native
        /// list to read; the init constructor replaces it with the supplied list.
        /// </summary>
        internal TORLAFEN.API.PositionFillList _native = new TORLAFEN.API.PositionFillList();

        public PositionFillList()
        {
        }

        public PositionFillList(TORLAFEN.API.PositionFillList init)
        {
            _native = init;
        }

        public int Count
        {
            get { return _native.Count; }
        }

        public override string ToString()
        {
            return _native.ToString();
        }

        /// <summary>
        /// The index goes to the native indexer unchecked; each call wraps whatever the native list
        /// returns in a new PositionFill.
        /// </summary>
        public IPositionFill Item(int index)
        {
            return Converter.Intf<IPositionFill, TORLAFEN.API.PositionFill>(_native[index], delegate (TORLAFEN.API.PositionFill PositionFill)
            {
                return new PositionFill(PositionFill);
            });
        }
    }
}
