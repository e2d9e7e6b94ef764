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
            if (celt == 1 && enumerator.MoveNext())
            {
                rgvar[0] = new ClearingHouse((TORLAFEN.API.ClearingHouse)enumerator.Current);
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
}
