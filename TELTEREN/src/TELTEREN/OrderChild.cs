/*
 * Wraps a native order child for COM. It exposes the child's ID, its order wrapped in a new Order
 * through Converter.Intf, and the native ToString text.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-200788F67126")]
    public class OrderChild : IOrderChild
    {
        internal TORLAFEN.API.OrderChild _native;

        /// <summary>
        /// Leaves _native null for subclasses, which must set it before any member is read, since
        /// each member dereferences it.
        /// </summary>
        protected OrderChild()
        {
        }

        public OrderChild(TORLAFEN.API.OrderChild init)
        {
            _native = init;
        }

        public IOrder Order
        {
            get
            {
                return Converter.Intf<IOrder, TORLAFEN.API.Order>(_native.Order, delegate (TORLAFEN.API.Order Order)
                {
                    return new Order(Order);
                });
            }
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
