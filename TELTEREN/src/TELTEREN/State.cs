/*
 * Read-only COM wrapper for one native TORLAFEN order state change, giving the new OrderState, the
 * comments and the timestamp as an OLE Automation date.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007CABB490F")]
    public class State : OrderChild, IState
    {
        internal TORLAFEN.API.State _native;

        protected State()
        {
        }

        /// <summary>
        /// Passes the same native object to OrderChild and keeps a typed reference to it here for
        /// the State-specific properties.
        /// </summary>
        public State(TORLAFEN.API.State init)
            : base(init)
        {
            _native = init;
        }

        public OrderState NewState
        {
            get { return _native.NewState; }
        }

        public string Comments
        {
            get { return _native.Comments; }
        }

        public double Timestamp
        {
            get { return _native.Timestamp.ToOADate(); }
        }

        public override string ToString()
        {
            return _native.ToString();
        }
    }
}
