/*
 * Read-only COM view of one native TORLAFEN trader, forwarding Name, ID and ToString to the object
 * given to the public constructor; the protected constructor leaves it null.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007417CF2CC")]
    public class Trader : ITrader
    {
        internal TORLAFEN.API.Trader _native;

        protected Trader()
        {
        }

        public Trader(TORLAFEN.API.Trader init)
        {
            _native = init;
        }

        public string Name
        {
            get { return _native.Name; }
        }

        public int ID
        {
            get { return _native.ID; }
        }

        public override string ToString()
        {
            return _native.ToString();
        }
    }
}
