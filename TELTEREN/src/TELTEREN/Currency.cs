/*
 * A COM wrapper over a native currency: price, default flag, name and ID read through, and
 * comparisons are delegated to the native objects.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.API;


namespace TELTEREN
{
  [Guid("1037F1D5-1E68-3D4F-B823-2007AFB0FD67")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class Currency : ICurrency
  {
    internal TORLAFEN.API.Currency _native;
    protected Currency()
    {
    }
    public Currency(TORLAFEN.API.Currency init)
    {
      _native = init;
    }
    public double CurrentPrice
    {
      get
      {
        return _native.CurrentPrice;
      }
    }
    public bool IsDefault
    {
      get
      {
        return _native.IsDefault;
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
    /// <summary>
    /// Unwraps other by casting it to Currency, so it must be this assembly's wrapper. The ordering
    /// is whatever the native CompareTo defines.
    /// </summary>
    public int CompareTo(ICurrency other)
    {
      return _native.CompareTo(((Currency)other)._native);
    }
    public override string ToString()
    {
      return _native.ToString();
    }
  }
}
