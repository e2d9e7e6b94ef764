/*
 * Read-only COM view of one native TORLAFEN trader category: Name, ID and ToString read the
 * wrapped object, which only the public constructor supplies; after the protected one it stays
 * null until a subclass sets it.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-20075AC6B740")]
    public class TraderCategory : ITraderCategory
    {
        internal TORLAFEN.API.TraderCategory _native;

        protected TraderCategory()
        {
        }

        public TraderCategory(TORLAFEN.API.TraderCategory init)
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
