/*
 * Exposes a native base contract to COM clients as a read-only view. Every property reads straight
 * through to the wrapped object in _native, and nothing is cached. Scalar values pass through
 * unchanged, except the start and stop times, which become day counts. Related objects such as the
 * currency, exchange, group, commissions and contracts go through Converter.Intf: a null native
 * reference becomes null, and anything else gets a new COM wrapper.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.API;

namespace TELTEREN
{
  [Guid("1037F1D5-1E68-3D4F-B823-20071BB8D611")]
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public class BaseContract : IBaseContract
  {
    /// <summary>
    /// Internal so that sibling wrappers, such as the list IndexOf methods, can unwrap it. The
    /// protected constructor leaves it unset, and any property read before it is assigned throws
    /// NullReferenceException.
    /// </summary>
    internal TORLAFEN.API.BaseContract _native;
    protected BaseContract()
    {
    }
    /// <summary>
    /// Stores init as given, with no checks; the wrapper adds no state of its own on top of it.
    /// </summary>
    public BaseContract(TORLAFEN.API.BaseContract init)
    {
      _native = init;
    }
    public string Symbol
    {
      get
      {
        return _native.Symbol;
      }
    }
    public string Name
    {
      get
      {
        return _native.Name;
      }
    }
    public ICurrency Currency
    {
      get
      {
        // Each read builds a fresh Currency wrapper, so two reads give the same data in two
        // distinct objects. A null native currency yields null instead of a wrapper.
        return Converter.Intf<ICurrency, TORLAFEN.API.Currency>(_native.Currency, delegate (TORLAFEN.API.Currency Currency)
        {
          return new Currency(Currency);
        }
        );
      }
    }
    public IExchange Exchange
    {
      get
      {
        return Converter.Intf<IExchange, TORLAFEN.API.Exchange>(_native.Exchange, delegate (TORLAFEN.API.Exchange Exchange)
        {
          return new TELTEREN.Exchange(Exchange);
        }
        );
      }
    }
    public double TickSize
    {
      get
      {
        return _native.TickSize;
      }
    }
    public double ContractSize
    {
      get
      {
        return _native.ContractSize;
      }
    }
    public int PriceFormat
    {
      get
      {
        return _native.PriceFormat;
      }
    }
    public int PriceMultiplier
    {
      get
      {
        return _native.PriceMultiplier;
      }
    }
    public IContractGroup ContractGroup
    {
      get
      {
        return Converter.Intf<IContractGroup, TORLAFEN.API.ContractGroup>(_native.ContractGroup, delegate (TORLAFEN.API.ContractGroup ContractGroup)
        {
          return new TELTEREN.ContractGroup(ContractGroup);
        }
        );
      }
    }
    public ICommissionList Commissions
    {
      get
      {
        return Converter.Intf<ICommissionList, TORLAFEN.API.CommissionList>(_native.Commissions, delegate (TORLAFEN.API.CommissionList CommissionList)
        {
          return new TELTEREN.CommissionList(CommissionList);
        }
        );
      }
    }
    public TORLAFEN.Data.ContractType Type
    {
      get
      {
        return _native.Type;
      }
    }
    public double StartTime
    {
      get
      {
        // TotalDays gives a fractional day count: a span of 9 hours 30 minutes comes out as 9.5 /
        // 24 = 0.395833.
        return _native.StartTime.TotalDays;
      }
    }
    public double StopTime
    {
      get
      {
        // Uses the same day-count conversion as StartTime.
        return _native.StopTime.TotalDays;
      }
    }
    public IContractList Contracts
    {
      get
      {
        return Converter.Intf<IContractList, TORLAFEN.API.ContractList>(_native.Contracts, delegate (TORLAFEN.API.ContractList ContractList)
        {
          return new TELTEREN.ContractList(ContractList);
        }
        );
      }
    }
    public IContract First
    {
      get
      {
        // Converter.Intf returns null when the native First is null, so callers must check before
        // using it.
        return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.First, delegate (TORLAFEN.API.Contract Contract)
        {
          return new Contract(Contract);
        }
        );
      }
    }
    public double InitialMargin
    {
      get
      {
        return _native.InitialMargin;
      }
    }
    public double MaintenanceMargin
    {
      get
      {
        return _native.MaintenanceMargin;
      }
    }
    public bool IsCompound
    {
      get
      {
        return _native.IsCompound;
      }
    }
    public bool IsOption
    {
      get
      {
        return _native.IsOption;
      }
    }
    public bool IsFuture
    {
      get
      {
        return _native.IsFuture;
      }
    }
    public TORLAFEN.Data.ContractKind ContractKind
    {
      get
      {
        return _native.ContractKind;
      }
    }
    public TORLAFEN.Data.CompoundType CompoundType
    {
      get
      {
        return _native.CompoundType;
      }
    }
    public bool HasOptionLegs
    {
      get
      {
        return _native.HasOptionLegs;
      }
    }
    public bool HasOnlyFutureLegs
    {
      get
      {
        return _native.HasOnlyFutureLegs;
      }
    }
    public int ID
    {
      get
      {
        return _native.ID;
      }
    }
    /// <summary>
    /// Delegates to the native text form, so COM and .NET callers see the same string.
    /// </summary>
    public override string ToString()
    {
      return _native.ToString();
    }

    public IContract GetNearestContract()
    {
      // Fetches and wraps the nearest contract anew on each call; a null native result passes
      // through as null.
      return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.GetNearestContract(), delegate (TORLAFEN.API.Contract Contract)
      {
        return new Contract(Contract);
      }
      );
    }

    public double StrikeDisplayFactor
    {
      get
      {
        return _native.StrikeDisplayFactor;
      }
    }
  }
}
