using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

#pragma warning disable 1591

namespace TELTEREN
{
  /// <summary>
  /// Common base of the COM enumerators of the wrapped lists.
  /// </summary>
  public class _EnumVariant
  {
    protected const int S_OK = 0;
    protected const int S_FALSE = 1;
    protected IEnumerator enumerator;
    public _EnumVariant(IEnumerator enumerator)
    {
      this.enumerator = enumerator;
    }
    public IEnumVARIANT Clone()
    {
      // Cloning is not supported; COM callers receive a failure HRESULT.
      throw new NotSupportedException();
    }
    public int Reset()
    {
      enumerator.Reset();
      return S_OK;
    }
    public int Skip(int celt)
    {
      // A count of zero or less returns S_OK without moving; running out first returns S_FALSE.
      for (; celt > 0; celt--)
      {
        if (!enumerator.MoveNext())
        {
          return S_FALSE;
        }
      }
      return S_OK;
    }
    /// <summary>
    /// Next of IEnumVARIANT: up to celt items, each wrapped for COM, and their count where the caller asks for it.
    /// </summary>
    protected int Fetch(int celt, object[] rgvar, IntPtr pceltFetched, Func<object, object> wrap)
    {
      int fetched = 0;
      // Checking the count before MoveNext keeps an item from being consumed once the buffer is
      // full.
      for (; fetched < celt && enumerator.MoveNext(); fetched++)
      {
        rgvar[fetched] = wrap(enumerator.Current);
      }
      if (pceltFetched != IntPtr.Zero)
      {
        Marshal.WriteInt32(pceltFetched, fetched);
      }
      // E.g. 10 asked with 3 left: writes 3 and returns S_FALSE.
      return fetched == celt ? S_OK : S_FALSE;
    }
  }
}
