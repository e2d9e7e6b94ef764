/*
 * One chat message with its user, text, timestamp and an Incoming flag.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IChatMessage
    {
        IUser User { get; }
        string Message { get; }
        double Timestamp { get; }
        bool Incoming { get; }

        new string ToString();
    }
}
