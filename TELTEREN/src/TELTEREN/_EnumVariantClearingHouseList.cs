/*
 * Supplies the COM IEnumVARIANT that ClearingHouseList._NewEnum returns, wrapping each raw native
 * item in a ClearingHouse as Fetch copies it out.
 */
namespace TELTEREN
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices.ComTypes;

    public class _EnumVariantClearingHouseList : _EnumVariant, IEnumVARIANT
    {
        public _EnumVariantClearingHouseList(IEnumerator enumerator) :
            base(enumerator)
        {
        }

        public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
        {
            // An item that is not a TORLAFEN.API.ClearingHouse makes this cast throw.
            return Fetch(celt, rgvar, pceltFetched, item => new ClearingHouse((TORLAFEN.API.ClearingHouse)item));
        }
    }
}
