/*
 * A COM wrapper that reports margin figures. Each risk and requirement property reads the native
 * object's Current value on every get and keeps no snapshot. Values taken in separate reads may
 * therefore differ if Current changes between them.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace TELTEREN
{
  [Guid("1037F1D5-1E68-3D4F-B823-20078E53FF02")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class PortfolioMargin : IPortfolioMargin
  {
    internal TORLAFEN.API.PortfolioMargin _native;
    protected PortfolioMargin()
    {
    }
    public PortfolioMargin(TORLAFEN.API.PortfolioMargin init)
    {
      _native = init;
    }
    /// <summary>
    /// Reads through Current rather than the wrapped object itself, unlike ToString, which formats
    /// the native object as a whole.
    /// </summary>
    public double InitialRisk
    {
      get
      {
        return _native.Current.InitialRisk;
      }
    }
    public double MaintenanceRisk
    {
      get
      {
        return _native.Current.MaintenanceRisk;
      }
    }
    public double InitialReq
    {
      get
      {
        return _native.Current.InitialReq;
      }
    }
    public double MaintenanceReq
    {
      get
      {
        return _native.Current.MaintenanceReq;
      }
    }
    public override string ToString()
    {
      return _native.ToString();
    }
    public double RiskValue
    {
      get
      {
        return _native.Current.RiskValue;
      }
    }
  }

}
