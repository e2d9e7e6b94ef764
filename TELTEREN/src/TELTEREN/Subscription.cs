/*
 * Read-only COM wrapper for one native TORLAFEN data subscription. Start and End come back as OLE
 * Automation dates and Interval as a count of days, so COM callers work with plain doubles. The
 * contract is wrapped anew on each read.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-20078B89815B")]
    public class Subscription : ISubscription
    {
        internal TORLAFEN.API.Subscription _native;

        protected Subscription()
        {
        }

        public Subscription(TORLAFEN.API.Subscription init)
        {
            _native = init;
        }

        public int ID
        {
            get { return _native.ID; }
        }

        public IContract Contract
        {
            get
            {
                return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.Contract, delegate (TORLAFEN.API.Contract Contract)
                {
                    return new Contract(Contract);
                });
            }
        }

        /// <summary>
        /// Midnight on 1 January 2000, for example, reads as 36526.
        /// </summary>
        public double Start
        {
            get { return _native.Start.ToOADate(); }
        }

        public double End
        {
            get { return _native.End.ToOADate(); }
        }

        public double Interval
        {
            // TotalDays keeps fractions: a one-minute interval reads as 1/1440, about 0.000694,
            // and one hour as about 0.041667.
            get { return _native.Interval.TotalDays; }
        }

        /// <summary>
        /// Passed through unchanged from the native field, with no conversion to days.
        /// </summary>
        public int IntInterval
        {
            get { return _native.IntInterval; }
        }

        public bool IgnoreSessionBoundaries
        {
            get { return _native.IgnoreSessionBoundaries; }
        }

        public bool Updatable
        {
            get { return _native.Updatable; }
        }

        public SubscriptionType Type
        {
            get { return _native.Type; }
        }

        public override string ToString()
        {
            return _native.ToString();
        }
    }
}
