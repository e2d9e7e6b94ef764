/*
 * A read-only COM wrapper over a native exchange, whose Name, ID and text form all come straight
 * from the object in _native.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
  [Guid("1037F1D5-1E68-3D4F-B823-2007F3177C2A")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class Exchange : IExchange
  {
#pragma warning disable 1591
    internal TORLAFEN.API.Exchange _native;
    protected Exchange()
    {
    }
    public Exchange(TORLAFEN.API.Exchange init)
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
