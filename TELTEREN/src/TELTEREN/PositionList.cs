/*
 * Exposes a native TORLAFEN position list to COM clients as an IPositionList, forwarding Count and
 * ToString and wrapping each element fetched by Item in a new Position.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-20070C8710F1")]
    public class PositionList : IPositionList
    {
        /// <summary>
        /// Starts as an empty native list when COM creates the object; the second constructor
        /// replaces it with the given list.
        /// </summary>
        internal TORLAFEN.API.PositionList _native = new TORLAFEN.API.PositionList();

        public PositionList()
        {
        }

        public PositionList(TORLAFEN.API.PositionList init)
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

        public IPosition Item(int index)
        {
            return Converter.Intf<IPosition, TORLAFEN.API.Position>(_native[index], delegate (TORLAFEN.API.Position Position)
            {
                return new Position(Position);
            });
        }
    }
}
