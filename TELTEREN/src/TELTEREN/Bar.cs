/*
 * Wraps a native bar record for COM clients, exposing its prices, volumes and tick counts as
 * read-only properties that read through to the wrapped object on every call. Each timestamp is
 * offered twice: as an OLE Automation date (a double) and as a raw DateTime tick count that keeps
 * full precision.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.API;

namespace TELTEREN
{
    [ComVisible(true),
    ClassInterface(ClassInterfaceType.None),
    Guid("1037F1D5-1E68-3D4F-B823-200752E419EE")]
    public class Bar : IBar
    {
        internal TORLAFEN.API.Bar _native;

        /// <summary>
        /// Leaves _native null, so a subclass must assign it before any property is read, or every
        /// getter throws NullReferenceException.
        /// </summary>
        protected Bar() { }
        public Bar(TORLAFEN.API.Bar init) { _native = init; }

        public double Timestamp { get { return _native.Timestamp.ToOADate(); } }

        public double Open { get { return _native.Open; } }

        public double High { get { return _native.High; } }

        public double Low { get { return _native.Low; } }

        public double Close { get { return _native.Close; } }

        public int Volume { get { return _native.Volume; } }

        public int Ticks { get { return _native.Ticks; } }

        public double CloseTimestamp { get { return _native.CloseTimestamp.ToOADate(); } }

        public Int64 Volume64 { get { return _native.Volume64; } }

        public Int32 UpTicks { get { return (Int32)_native.UpTicks; } }

        public UInt64 UpVolume { get { return _native.UpVolume; } }

        public Int32 DownTicks { get { return (Int32)_native.DownTicks; } }

        public UInt64 DownVolume { get { return _native.DownVolume; } }

        public override string ToString() { return _native.ToString(); }

        /// <summary>
        /// Ticks count 100-nanosecond intervals from DateTime.MinValue, so these long values keep
        /// precision that the OA double can round away.
        /// </summary>
        public Int64 CloseTimestampLong { get { return _native.CloseTimestamp.Ticks; } }

        public Int64 TimestampLong { get { return _native.Timestamp.Ticks; } }
    }
}
