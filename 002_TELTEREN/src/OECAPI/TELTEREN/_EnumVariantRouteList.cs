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
            if (celt == 1 && enumerator.MoveNext())
            {
                rgvar[0] = new Route((TORLAFEN.API.Route)enumerator.Current);
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
}
