/*
 * Implements COM IEnumVARIANT over a plain enumerator, giving the base class's Fetch a lambda that
 * casts each item to TORLAFEN.API.PitGroup and wraps it in a new PitGroup.
 */
namespace TELTEREN
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices.ComTypes;

    public class _EnumVariantPitGroupList : _EnumVariant, IEnumVARIANT
    {
        public _EnumVariantPitGroupList(IEnumerator enumerator) :
            base(enumerator)
        {
        }

        public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
        {
            return Fetch(celt, rgvar, pceltFetched, item => new PitGroup((TORLAFEN.API.PitGroup)item));
        }
    }
}
