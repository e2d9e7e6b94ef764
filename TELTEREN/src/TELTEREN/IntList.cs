/*
 * Exposes a native integer list to COM as a read-only sequence, forwarding its length, text form
 * and indexed reads to the wrapped list.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.API.Bases;

namespace TELTEREN
{
    [ComVisible(true),
    ClassInterface(ClassInterfaceType.None),
    Guid("1037F1D5-1E68-3D4F-B823-2007D144477E")]
    public class IntList : IIntList
    {
        /// <summary>
        /// Only the parameterless constructor keeps this empty list; the wrapping constructor
        /// replaces it with init, so reads then reflect that native list.
        /// </summary>
        internal TORLAFEN.API.Bases.IntList _native = new TORLAFEN.API.Bases.IntList();

        public IntList() { }
        public IntList(TORLAFEN.API.Bases.IntList init) { _native = init; }

        public int Length { get { return _native.Length; } }

        public override string ToString() { return _native.ToString(); }

        public int Item(int index) { return _native[index]; }
    }
}
