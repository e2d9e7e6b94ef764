/*
 * Implements COM IEnumVARIANT over a plain enumerator, giving the base class's Fetch a lambda that
 * casts each item to TORLAFEN.API.Route and wraps it in a new Route.
 */
namespace TELTEREN
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices.ComTypes;

    public class _EnumVariantRouteList : _EnumVariant, IEnumVARIANT
    {
        public _EnumVariantRouteList(IEnumerator enumerator) :
            base(enumerator)
        {
        }

        public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
        {
            return Fetch(celt, rgvar, pceltFetched, item => new Route((TORLAFEN.API.Route)item));
        }
    }
}
