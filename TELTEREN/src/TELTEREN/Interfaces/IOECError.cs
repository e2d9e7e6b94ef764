using System.Runtime.InteropServices;

namespace TELTEREN
{
    /// <summary>
    /// The members mirror System.Exception. HelpLink and Source are read-write there too, while
    /// Message and StackTrace are read-only.
    /// </summary>
    [ComVisible(true)]
    public interface IOECError
    {
        /// <summary>
        /// The message that was included with the thrown exception.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Stack trace of the TORLAFENException.
        /// </summary>
        string StackTrace { get; }

        /// <summary>
        /// Error file information.
        /// </summary>
        string HelpLink { get; set; }

        /// <summary>
        /// Where the error occurred.
        /// </summary>
        string Source { get; set; }

        /// <summary>
        /// The trader associated with the error.
        /// </summary>
        ITrader Trader { get; }
        new string ToString();
    }
}
