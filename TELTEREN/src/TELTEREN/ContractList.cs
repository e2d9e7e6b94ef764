/*
 * Exposes a native contract list to COM. It supports enumeration, lookups by symbol, by contract
 * ID and by position, and position searches for a given contract. _EnumVariantContractList serves
 * COM For Each loops, and GetEnumerator serves .NET callers; both produce a new Contract wrapper
 * per element. Null native results are returned as null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace TELTEREN
{
  /// <summary>
  /// Enumerates the elements of a <see cref="ContractList"/>.
  /// </summary>
  public class _EnumVariantContractList : _EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
  {
    public _EnumVariantContractList(System.Collections.IEnumerator enumerator)
      :base(enumerator)
    {
    }
    /// <summary>
    /// Gives the shared Fetch loop a factory that casts each native item to a contract and wraps it
    /// in a Contract.
    /// </summary>
    public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
    {
      return Fetch(celt, rgvar, pceltFetched, item => new Contract(((TORLAFEN.API.Contract)item)));
    }
  }

  /// <summary>
  /// ContractList wraps the API ContractList.
  /// </summary>
  [Guid("1037F1D5-1E68-3D4F-B823-2007F5125EF6")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class ContractList : IContractList
  {
    /// <summary>
    /// Stays an empty native list unless the other constructor replaces it.
    /// </summary>
    internal TORLAFEN.API.ContractList _native = new TORLAFEN.API.ContractList();
    public ContractList()
    {
    }
    public ContractList(TORLAFEN.API.ContractList init)
    {
      _native = init;
    }
    /// <summary>
    /// DispId -4 is DISPID_NEWENUM, which COM For Each loops request to get the enumerator.
    /// </summary>
    [DispId(-4)]
    public object _NewEnum
    {
      get
      {
        return new _EnumVariantContractList(_native.Values.GetEnumerator());
      }
    }
    /// <summary>
    /// Runs lazily, wrapping each native value only as the caller advances.
    /// </summary>
    public System.Collections.IEnumerator GetEnumerator()
    {
      foreach (TORLAFEN.API.Contract item in _native.Values)
        yield return new Contract(item);
    }
    public int Count
    {
      get
      {
        return _native.Count;
      }
    }
    public IContract First
    {
      get
      {
        return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.First, delegate (TORLAFEN.API.Contract Contract)
        {
          return new Contract(Contract);
        }
        );
      }
    }
    public IContract Last
    {
      get
      {
        return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.Last, delegate (TORLAFEN.API.Contract Contract)
        {
          return new Contract(Contract);
        }
        );
      }
    }
    /// <summary>
    /// Passes ContractID and pit unchanged to the native lookup and wraps the result; null passes
    /// through as null.
    /// </summary>
    public IContract GetContract(int ContractID, bool pit)
    {
      return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.GetContract(ContractID, pit), delegate (TORLAFEN.API.Contract Contract)
      {
        return new Contract(Contract);
      }
      );
    }
    /// <summary>
    /// The same lookup without the pit argument, leaving that choice to the native overload.
    /// </summary>
    public IContract GetContract(int ContractID)
    {
      return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.GetContract(ContractID), delegate (TORLAFEN.API.Contract Contract)
      {
        return new Contract(Contract);
      }
      );
    }
    public IContract GetByIndex(int Index)
    {
      return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.GetByIndex(Index), delegate (TORLAFEN.API.Contract Contract)
      {
        return new Contract(Contract);
      }
      );
    }
    public override string ToString()
    {
      return _native.ToString();
    }

    /// <summary>
    /// Keyed by symbol here; a null symbol is replaced with an empty string first.
    /// </summary>
    public IContract Item(string Symbol)
    {
      return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native[Converter.CheckNull(Symbol)], delegate (TORLAFEN.API.Contract Contract)
      {
        return new Contract(Contract);
      }
      );
    }

    /// <summary>
    /// Looks up by position, using the same native call as GetByIndex.
    /// </summary>
    public IContract ItemByIndex(int key)
    {
      return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.GetByIndex(key), delegate (TORLAFEN.API.Contract Contract)
      {
        return new Contract(Contract);
      }
      );
    }

    /// <summary>
    /// The cast requires a Contract from this assembly; the result is the position of its native
    /// object within Values.
    /// </summary>
    public int IndexOf(IContract item)
    {
      return _native.Values.IndexOf(((Contract)item)._native);
    }
  }
}
