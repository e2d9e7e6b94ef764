namespace TELTEREN
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices.ComTypes;

    public class _EnumVariantSubscriptionList : _EnumVariant, IEnumVARIANT
    {
        public _EnumVariantSubscriptionList(IEnumerator enumerator) :
            base(enumerator)
        {
        }

        public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
        {
            if (celt == 1 && enumerator.MoveNext())
            {
                rgvar[0] = new Subscription((TORLAFEN.API.Subscription)enumerator.Current);
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
}
