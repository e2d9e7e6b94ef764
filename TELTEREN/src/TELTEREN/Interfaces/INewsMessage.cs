using System.Runtime.InteropServices;
namespace TELTEREN
{
    /// <summary>
    /// A message received over the TORLAFEN feed. Stores the sender receiver
    /// and data for a single message.
    /// </summary>
    [ComVisible(true)]
    public interface INewsMessage
    {
        string Channel { get; }
        string Message { get; }
        /// <summary>
        /// Timestamp is a double, like the other time values exposed through these interfaces.
        /// </summary>
        double Timestamp { get; }
        new string ToString();
    }
}
