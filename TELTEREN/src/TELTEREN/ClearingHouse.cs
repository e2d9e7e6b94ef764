/*
 * A read-only COM wrapper over a native clearing house. Name, ID and the text form all read
 * through to the object in _native, which the protected constructor leaves unset.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace TELTEREN
{
  [Guid("1037F1D5-1E68-3D4F-B823-2007F11D41F0")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class ClearingHouse : IClearingHouse
  {
    internal TORLAFEN.API.ClearingHouse _native;
    protected ClearingHouse()
    {
    }
    public ClearingHouse(TORLAFEN.API.ClearingHouse init)
    {
      _native = init;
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
