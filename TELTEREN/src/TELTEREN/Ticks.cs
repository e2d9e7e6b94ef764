/*
 * Presents a native TORLAFEN block of ticks to COM clients as five separate series: timestamps,
 * trade prices, volumes, bid prices and ask prices. Each getter hands the native series and a
 * factory delegate to Converter.Intf, which returns a COM list wrapper (DateTimeList, FloatList or
 * IntList) for it. Nothing is built ahead of time or kept between reads.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007911A52FA")]
    public class Ticks : ITicks
    {
        /// <summary>
        /// Null after the protected constructor; every getter and ToString read it, so it must be
        /// set before use.
        /// </summary>
        internal TORLAFEN.API.Ticks _native;

        protected Ticks()
        {
        }

        public Ticks(TORLAFEN.API.Ticks init)
        {
            _native = init;
        }

        public IDateTimeList Timestamps
        {
            get
            {
                return Converter.Intf<IDateTimeList, TORLAFEN.API.Bases.DateTimeList>(_native.Timestamps, delegate (TORLAFEN.API.Bases.DateTimeList DateTimeList)
                {
                    return new DateTimeList(DateTimeList);
                });
            }
        }

        /// <summary>
        /// The three price series share the FloatList wrapper and the same delegate shape; only the
        /// source field differs.
        /// </summary>
        public IFloatList Prices
        {
            get
            {
                return Converter.Intf<IFloatList, TORLAFEN.API.Bases.FloatList>(_native.Prices, delegate (TORLAFEN.API.Bases.FloatList FloatList)
                {
                    return new FloatList(FloatList);
                });
            }
        }

        public IIntList Volumes
        {
            get
            {
                // Volumes alone use the integer list wrapper.
                return Converter.Intf<IIntList, TORLAFEN.API.Bases.IntList>(_native.Volumes, delegate (TORLAFEN.API.Bases.IntList IntList)
                {
                    return new IntList(IntList);
                });
            }
        }

        public IFloatList BidPrices
        {
            get
            {
                return Converter.Intf<IFloatList, TORLAFEN.API.Bases.FloatList>(_native.BidPrices, delegate (TORLAFEN.API.Bases.FloatList FloatList)
                {
                    return new FloatList(FloatList);
                });
            }
        }

        public IFloatList AskPrices
        {
            get
            {
                return Converter.Intf<IFloatList, TORLAFEN.API.Bases.FloatList>(_native.AskPrices, delegate (TORLAFEN.API.Bases.FloatList FloatList)
                {
                    return new FloatList(FloatList);
                });
            }
        }

        public override string ToString()
        {
            return _native.ToString();
        }
    }
}
