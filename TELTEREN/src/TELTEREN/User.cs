/*
 * Read-only COM view of one native TORLAFEN user: Name, ID, Online and ToString all read the
 * wrapped object at call time, so Online reflects the native value when asked, not when wrapped.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-200716D94D58")]
    public class User : IUser
    {
        internal TORLAFEN.API.User _native;

        protected User()
        {
        }

        public User(TORLAFEN.API.User init)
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

        public bool Online
        {
            get { return _native.Online; }
        }

        public override string ToString()
        {
            return _native.ToString();
        }
    }
}
