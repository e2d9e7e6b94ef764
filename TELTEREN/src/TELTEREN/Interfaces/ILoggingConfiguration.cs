/*
 * Settable logging options, a log level plus a data-feed logging interval and index number, handed
 * to the client through SetLoggingConfig.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.API;

namespace TELTEREN 
{
    [ComVisible(true)]
    public interface ILoggingConfiguration 
    {
        LogLevel Level { get; set;    }
        double DataFeedLoggingInterval { get; set; }
        Int32 DataFeedLogIndexNumber { get; set; }

        new string ToString();
    }
}
