/*
 * Wraps one native TORLAFEN price record for COM clients. Every property is read-only and reads
 * the matching native field at call time, so values follow whatever the wrapped object holds when
 * read. Time values become OLE Automation dates, the double form that COM and VBA use for dates.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-20078CD9DB79")]
    public class Price : IPrice
    {
        /// <summary>
        /// Null after the protected constructor and set only by the public one; every member
        /// dereferences it.
        /// </summary>
        internal TORLAFEN.API.Price _native;

        /// <summary>
        /// Leaves _native unset, so a derived type must assign it before any property or ToString
        /// is called.
        /// </summary>
        protected Price()
        {
        }

        public Price(TORLAFEN.API.Price init)
        {
            _native = init;
        }

        public double LastPrice
        {
            get { return _native.LastPrice; }
        }

        public int LastVol
        {
            get { return _native.LastVol; }
        }

        public double LastDateTime
        {
            // ToOADate gives whole days since midnight 30 December 1899 plus the time of day as a
            // fraction, so 1.5 is noon on 31 December 1899.
            get { return _native.LastDateTime.ToOADate(); }
        }

        public int TotalVol
        {
            get { return _native.TotalVol; }
        }

        public double AskPrice
        {
            get { return _native.AskPrice; }
        }

        public int AskVol
        {
            get { return _native.AskVol; }
        }

        public double BidPrice
        {
            get { return _native.BidPrice; }
        }

        public int BidVol
        {
            get { return _native.BidVol; }
        }

        public double OpenPrice
        {
            get { return _native.OpenPrice; }
        }

        public double HighPrice
        {
            get { return _native.HighPrice; }
        }

        public double LowPrice
        {
            get { return _native.LowPrice; }
        }

        public double Change
        {
            get { return _native.Change; }
        }

        public double ChangePercent
        {
            get { return _native.ChangePercent; }
        }

        public double Settlement
        {
            get { return _native.Settlement; }
        }

        public int OpenInterest
        {
            get { return _native.OpenInterest; }
        }

        public bool Pit
        {
            get { return _native.Pit; }
        }

        public double Vega
        {
            get { return _native.Vega; }
        }

        public double Theta
        {
            get { return _native.Theta; }
        }

        public double Gamma
        {
            get { return _native.Gamma; }
        }

        public double Delta
        {
            get { return _native.Delta; }
        }

        public double ImpliedVolatility
        {
            get { return _native.ImpliedVolatility; }
        }

        public override string ToString()
        {
            return _native.ToString();
        }
    }
}
