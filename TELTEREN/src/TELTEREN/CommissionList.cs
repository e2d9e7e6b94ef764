/*
 * Presents a native commission list to COM, keyed by CommissionType rather than by an integer. COM
 * clients enumerate through _NewEnum and _EnumVariantCommissionList, and .NET callers through
 * GetEnumerator. Lookups by key or by position return fresh Commission wrappers, or null wherever
 * the native call yields null.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace TELTEREN
{
  [Guid("1037F1D5-1E68-3D4F-B823-2007B69C2BA0")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class CommissionList : ICommissionList
  {
    /// <summary>
    /// Stays an empty native list unless the other constructor replaces it.
    /// </summary>
    internal TORLAFEN.API.CommissionList _native = new TORLAFEN.API.CommissionList();
    public CommissionList()
    {
    }
    public CommissionList(TORLAFEN.API.CommissionList init)
    {
      _native = init;
    }
    public int Count
    {
      get
      {
        return _native.Count;
      }
    }
    /// <summary>
    /// DispId -4 is DISPID_NEWENUM, the ID that COM For Each loops request.
    /// </summary>
    [DispId(-4)]
    public object _NewEnum
    {
      get
      {
        return new _EnumVariantCommissionList(_native.Values.GetEnumerator());
      }
    }
    public System.Collections.IEnumerator GetEnumerator()
    {
      foreach (TORLAFEN.API.Commission item in _native.Values)
        yield return new Commission(item);
    }
    public ICommission First
    {
      get
      {
        return Converter.Intf<ICommission, TORLAFEN.API.Commission>(_native.First, delegate (TORLAFEN.API.Commission Commission)
        {
          return new Commission(Commission);
        }
        );
      }
    }
    public ICommission Last
    {
      get
      {
        return Converter.Intf<ICommission, TORLAFEN.API.Commission>(_native.Last, delegate (TORLAFEN.API.Commission Commission)
        {
          return new Commission(Commission);
        }
        );
      }
    }
    /// <summary>
    /// Tests by commission type, not by position.
    /// </summary>
    public bool ContainsKey(TORLAFEN.Data.CommissionType key)
    {
      return _native.ContainsKey(key);
    }
    public ICommission GetByIndex(int Index)
    {
      return Converter.Intf<ICommission, TORLAFEN.API.Commission>(_native.GetByIndex(Index), delegate (TORLAFEN.API.Commission Commission)
      {
        return new Commission(Commission);
      }
      );
    }
    public override string ToString()
    {
      return _native.ToString();
    }

    /// <summary>
    /// Goes by key through the native indexer; ItemByIndex and GetByIndex go by position instead.
    /// </summary>
    public ICommission Item(TORLAFEN.Data.CommissionType key)
    {
      return Converter.Intf<ICommission, TORLAFEN.API.Commission>(_native[key], delegate (TORLAFEN.API.Commission Commission)
      {
        return new Commission(Commission);
      }
      );
    }

    public ICommission ItemByIndex(int key)
    {
      return Converter.Intf<ICommission, TORLAFEN.API.Commission>(_native.GetByIndex(key), delegate (TORLAFEN.API.Commission Commission)
      {
        return new Commission(Commission);
      }
      );
    }

    /// <summary>
    /// Requires a Commission from this assembly, since the cast unwraps it. Returns a position
    /// within Values, not a key.
    /// </summary>
    public int IndexOf(ICommission item)
    {
      return _native.Values.IndexOf(((Commission)item)._native);
    }

    /// <summary>
    /// Turns a position into the CommissionType key stored there.
    /// </summary>
    public TORLAFEN.Data.CommissionType KeyByIndex(int indx)
    {
      return _native.Keys[indx];
    }
  }
}
