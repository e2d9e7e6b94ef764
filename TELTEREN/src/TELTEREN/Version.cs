/*
 * Wraps a native order version for COM clients as a read-only view. Each property reads the
 * wrapped native object at the moment it is asked, so the view follows later changes to that
 * object. Start and End are turned into OLE Automation date numbers, because COM callers take
 * dates as doubles.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007377A0369")]
    public class Version : OrderChild, IVersion
    {
        /// <summary>
        /// Set by the public constructor. The protected parameterless constructor leaves it null,
        /// and then every property and ToString would fail.
        /// </summary>
        internal TORLAFEN.API.Version _native;

        protected Version()
        {
        }

        public Version(TORLAFEN.API.Version init)
            : base(init)
        {
            _native = init;
        }

        public int Quantity
        {
            get { return _native.Quantity; }
        }

        public OrderType Type
        {
            get { return _native.Type; }
        }

        public double Price
        {
            get { return _native.Price; }
        }

        public double Price2
        {
            get { return _native.Price2; }
        }

        public OrderFlags Flags
        {
            get { return _native.Flags; }
        }

        public string Comments
        {
            get { return _native.Comments; }
        }

        public double Start
        {
            // ToOADate gives days since the OLE Automation epoch as a double, with the time of day
            // as the fraction.
            get { return _native.Start.ToOADate(); }
        }

        public double End
        {
            get { return _native.End.ToOADate(); }
        }

        public ExecInst ExecInst
        {
            get { return _native.ExecInst; }
        }

        public TradingSession TradingSession
        {
            get { return _native.TradingSession; }
        }

        public string ExchangeOrderID
        {
            get { return _native.ExchangeOrderID; }
        }

        public override string ToString()
        {
            return _native.ToString();
        }
    }
}
