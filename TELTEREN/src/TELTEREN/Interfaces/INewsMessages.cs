using System.Runtime.InteropServices;

namespace TELTEREN
{
    /// <summary>
    /// Contains a batch of received news and chat messages.
    /// </summary>
    [ComVisible(true)]
    public interface INewsMessages
    {
        int Count { get; }
        new string ToString();

        /// <summary>
        /// Messages are read by position up to Count; there is no enumerator.
        /// </summary>
        INewsMessage Item(int index);
    }
    
}
