/*
 * Wraps a native contract group for COM, exposing its name, its ID and the two lists it holds: its
 * contracts and its base contracts. Each list property wraps the native list anew on every read,
 * and a null native list comes back as null.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
  [Guid("1037F1D5-1E68-3D4F-B823-2007157C6963")]
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public class ContractGroup : IContractGroup
  {
#pragma warning disable 1591
    internal TORLAFEN.API.ContractGroup _native;
    protected ContractGroup()
    {
    }
    public ContractGroup(TORLAFEN.API.ContractGroup init)
    {
      _native = init;
    }
    public IContractList Contracts
    {
      get
      {
        return Converter.Intf<IContractList, TORLAFEN.API.ContractList>(_native.Contracts, delegate (TORLAFEN.API.ContractList ContractList)
        {
          return new ContractList(ContractList);
        }
        );
      }
    }
    /// <summary>
    /// Each read builds a new BaseContractList around the native list; that wrapper's own default
    /// list is not used here.
    /// </summary>
    public IBaseContractList BaseContracts
    {
      get
      {
        return Converter.Intf<IBaseContractList, TORLAFEN.API.BaseContractList>(_native.BaseContracts, delegate (TORLAFEN.API.BaseContractList BaseContractList)
        {
          return new BaseContractList(BaseContractList);
        }
        );
      }
    }
    public string Name
    {
      get
      {
        return _native.Name;
      }
    }
    public int ID
    {
      get
      {
        return _native.ID;
      }
    }
    public override string ToString()
    {
      return _native.ToString();
    }
  }
}
