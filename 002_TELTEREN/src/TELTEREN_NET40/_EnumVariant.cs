using System;
using System.Collections;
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
      throw new NotSupportedException();
    }
    public int Reset()
    {
      enumerator.Reset();
      return S_OK;
    }
    public int Skip(int celt)
    {
      for (; celt > 0; celt--)
      {
        if (!enumerator.MoveNext())
        {
          return S_FALSE;
        }
      }
      return S_OK;
    }
  }
}
