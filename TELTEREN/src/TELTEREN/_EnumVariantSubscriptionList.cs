/*
 * Implements COM IEnumVARIANT over a plain enumerator, giving the base class's Fetch a lambda that
 * casts each item to TORLAFEN.API.Subscription and wraps it in a new Subscription.
 */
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
            return Fetch(celt, rgvar, pceltFetched, item => new Subscription((TORLAFEN.API.Subscription)item));
        }
    }
}
