/*
 * Makes a native base-contract list usable from COM. It supports For Each enumeration through
 * _NewEnum and the _EnumVariantBaseContractList enumerator, plus lookups by integer key, by symbol
 * and by position. Each returned element is a fresh BaseContract wrapper around the native entry,
 * and null native results come back as null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace TELTEREN
{
  /// <summary>
  /// Enumerates the elements of a <see cref="BaseContractList"/>.
  /// </summary>
  public class _EnumVariantBaseContractList : _EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
  {
    public _EnumVariantBaseContractList(System.Collections.IEnumerator enumerator)
      : base(enumerator)
    {
    }
    /// <summary>
    /// Hands the shared Fetch loop a factory, so each native item reaches the COM caller as a
    /// BaseContract. The cast throws if the enumerator yields any other type.
    /// </summary>
    public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
    {
      return Fetch(celt, rgvar, pceltFetched, item => new BaseContract((TORLAFEN.API.BaseContract)item));
    }
  }

  [Guid("1037F1D5-1E68-3D4F-B823-20075898833E")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class BaseContractList : IBaseContractList
  {
    /// <summary>
    /// The default constructor keeps this empty native list; the other constructor replaces it with
    /// the list passed in.
    /// </summary>
    internal TORLAFEN.API.BaseContractList _native = new TORLAFEN.API.BaseContractList();
    public BaseContractList()
    {
    }
    public BaseContractList(TORLAFEN.API.BaseContractList init)
    {
      _native = init;
    }
    /// <summary>
    /// DispId -4 is the standard COM DISPID_NEWENUM, which VB and scripting For Each loops request
    /// to obtain an IEnumVARIANT.
    /// </summary>
    [DispId(-4)]
    public object _NewEnum
    {
      get
      {
        return new _EnumVariantBaseContractList(_native.Values.GetEnumerator());
      }
    }
    /// <summary>
    /// This is an iterator method, so nothing runs until the caller starts enumerating, and each
    /// step wraps the next native value.
    /// </summary>
    public System.Collections.IEnumerator GetEnumerator()
    {
      foreach (TORLAFEN.API.BaseContract item in _native.Values)
        yield return new BaseContract(item);
    }
    public int Count
    {
      get
      {
        return _native.Count;
      }
    }
    public IBaseContract First
    {
      get
      {
        return Converter.Intf<IBaseContract, TORLAFEN.API.BaseContract>(_native.First, delegate (TORLAFEN.API.BaseContract BaseContract)
        {
          return new BaseContract(BaseContract);
        }
        );
      }
    }
    public IBaseContract Last
    {
      get
      {
        return Converter.Intf<IBaseContract, TORLAFEN.API.BaseContract>(_native.Last, delegate (TORLAFEN.API.BaseContract BaseContract)
        {
          return new BaseContract(BaseContract);
        }
        );
      }
    }
    /// <summary>
    /// CheckNull turns a null symbol into an empty string before the native lookup.
    /// </summary>
    public IBaseContract FindBySymbol(String Symbol)
    {
      return Converter.Intf<IBaseContract, TORLAFEN.API.BaseContract>(_native.FindBySymbol(Converter.CheckNull(Symbol)), delegate (TORLAFEN.API.BaseContract BaseContract)
      {
        return new BaseContract(BaseContract);
      }
      );
    }
    public bool ContainsKey(int key)
    {
      return _native.ContainsKey(key);
    }
    public IBaseContract GetByIndex(int Index)
    {
      return Converter.Intf<IBaseContract, TORLAFEN.API.BaseContract>(_native.GetByIndex(Index), delegate (TORLAFEN.API.BaseContract BaseContract)
      {
        return new BaseContract(BaseContract);
      }
      );
    }
    public override string ToString()
    {
      return _native.ToString();
    }

    public IBaseContract Item(string key)
    {
      return Converter.Intf<IBaseContract, TORLAFEN.API.BaseContract>(_native[Converter.CheckNull(key)], delegate (TORLAFEN.API.BaseContract BaseContract)
      {
        return new BaseContract(BaseContract);
      }
      );
    }

    public IBaseContract ItemByIndex(int key)
    {
      return Converter.Intf<IBaseContract, TORLAFEN.API.BaseContract>(_native.GetByIndex(key), delegate (TORLAFEN.API.BaseContract BaseContract)
      {
        return new BaseContract(BaseContract);
      }
      );
    }

    /// <summary>
    /// Unwraps item by casting it to BaseContract, so it must be this assembly's wrapper: any other
    /// IBaseContract implementation throws InvalidCastException, and null throws
    /// NullReferenceException. The search runs over Values, so the result is a position, not a key.
    /// </summary>
    public int IndexOf(IBaseContract item)
    {
      return _native.Values.IndexOf(((BaseContract)item)._native);
    }

    /// <summary>
    /// Looks up by integer key through the native indexer, whereas ItemByIndex and GetByIndex go by
    /// position.
    /// </summary>
    public IBaseContract Item(int key)
    {
      return Converter.Intf<IBaseContract, TORLAFEN.API.BaseContract>(_native[key], delegate (TORLAFEN.API.BaseContract BaseContract)
      {
        return new BaseContract(BaseContract);
      }
      );
    }

    /// <summary>
    /// Maps a position to the integer key stored there, read from the native Keys collection.
    /// </summary>
    public int KeyByIndex(int indx)
    {
      return _native.Keys[indx];
    }
  }
}
