/*
 * COM view of one price bar. Times are exposed twice, as doubles (Timestamp, CloseTimestamp) and
 * as 64-bit integers (TimestampLong, CloseTimestampLong). Volume and Volume64 likewise give the
 * volume as 32-bit and 64-bit values.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IBar
    {
        double Timestamp { get; }
        double Open { get; }
        double High { get; }
        double Low { get; }
        double Close { get; }
        int Volume { get; }
        int Ticks { get; }
        double CloseTimestamp { get; }
        Int64 Volume64 { get; }
        Int32 UpTicks { get; }
        UInt64 UpVolume { get; }
        Int32 DownTicks { get; }
        UInt64 DownVolume { get; }
        Int64 CloseTimestampLong { get; }
        Int64 TimestampLong { get; }

        new string ToString();
    }
}
