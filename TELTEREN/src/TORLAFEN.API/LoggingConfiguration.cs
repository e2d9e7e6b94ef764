using System;

namespace TORLAFEN.API
{
    /// <summary>
    /// Configuration of the client's log (TORLAFEN.Log); TORLAFENClient.SetLoggingConfig applies it.
    /// Opening and closing the log file stay with TORLAFEN.Log.Start/Stop (APIHelper.StartLog/StopLog).
    /// </summary>
    public class LoggingConfiguration
    {
        /// <summary>
        /// ProtoClient.TraceLevel of the last configuration applied (0 until one is): the client gives it to every
        /// ProtoClient it opens. Debug traces every socket event (0x1F) except System.Net's own tracing (0x20); other levels none.
        /// </summary>
        internal static int AppliedTraceLevel;

        /// <summary>
        /// Verbosity of the log: None writes nothing; Error writes Err lines; Info adds Prf lines (performance
        /// information); Debug adds Dbg lines, the socket traces among them.
        /// </summary>
        public LogLevel Level { get; set; } = LogLevel.Info;

        /// <summary>
        /// Days of data feed log kept. Kept only: the client has no data feed log for it to act on.
        /// </summary>
        public TimeSpan DataFeedLoggingInterval { get; set; } = TimeSpan.FromDays(1);

        /// <summary>
        /// Capacity of the log files in bytes, 0 for none. Kept only: TORLAFEN.Log writes one file a day and deletes none, so nothing honours it.
        /// </summary>
        public int DataFeedLogIndexNumber { get; set; }

        /// <summary>
        /// Makes TORLAFEN.Log write the severities Level lets through, and sets AppliedTraceLevel.
        /// </summary>
        internal void Apply()
        {
            // Each level sets one bit per severity it lets through; for example, Info sets the Err
            // and Prf bits.
            int mask = 0;
            if (Level >= LogLevel.Error) mask |= 1 << (int)Severity.Err;
            if (Level >= LogLevel.Info) mask |= 1 << (int)Severity.Prf;
            if (Level >= LogLevel.Debug) mask |= 1 << (int)Severity.Dbg;
            // The mask is replaced as a whole, so choosing a lower level clears the bits set
            // before.
            Log.SeverityMask = mask;
            Log.WritePerformanceInfo = Level >= LogLevel.Info;
            // This only sets the value. ProtoClients already open are not touched here.
            AppliedTraceLevel = Level >= LogLevel.Debug ? 0x1F : 0;
        }

        public override string ToString()
        {
            return string.Format("Level={0}, DataFeedLoggingInterval={1}, DataFeedLogIndexNumber={2}", Level, DataFeedLoggingInterval, DataFeedLogIndexNumber);
        }
    }
}
