/*
 * Supplies the COM IEnumVARIANT that CategoryList._NewEnum returns, turning each raw native item
 * into a TraderCategory wrapper as it is fetched.
 */
namespace TELTEREN
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices.ComTypes;

    public class _EnumVariantCategoryList : _EnumVariant, IEnumVARIANT
    {
        public _EnumVariantCategoryList(IEnumerator enumerator) :
            base(enumerator)
        {
        }

        public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
        {
            // An item that is not a TORLAFEN.API.TraderCategory makes this cast throw.
            return Fetch(celt, rgvar, pceltFetched, item => new TraderCategory((TORLAFEN.API.TraderCategory)item));
        }
    }
}
