/*
 * Wraps a native commission for COM, passing its amount, type and ID straight through. Also
 * supplies _EnumVariantCommissionList, the enumerator that CommissionList hands to COM clients.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

#pragma warning disable 1591

namespace TELTEREN
{
  [Guid("1037F1D5-1E68-3D4F-B823-200796F4222E")]
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public class Commission : ICommission
  {
    internal TORLAFEN.API.Commission _native;
    protected Commission()
    {
    }
    public Commission(TORLAFEN.API.Commission init)
    {
      _native = init;
    }
    public double Commissions
    {
      get
      {
        return _native.Commissions;
      }
    }
    public TORLAFEN.Data.CommissionType Type
    {
      get
      {
        return _native.Type;
      }
    }
    /// <summary>
    /// ID is typed as CommissionType, the same type as Type, and the same type CommissionList uses
    /// as its key.
    /// </summary>
    public TORLAFEN.Data.CommissionType ID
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


  /// <summary>
  /// Enumerates the elements of a <see cref="CommissionList"/>.
  /// </summary>
  public class _EnumVariantCommissionList : _EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
  {
    public _EnumVariantCommissionList(System.Collections.IEnumerator enumerator)
      :base(enumerator)
    {
    }
    /// <summary>
    /// Gives the shared Fetch loop a factory that wraps each native commission in a Commission.
    /// </summary>
    public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
    {
      return Fetch(celt, rgvar, pceltFetched, item => new Commission(((TORLAFEN.API.Commission)item)));
    }
  }
}
