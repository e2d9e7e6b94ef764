using TORLAFEN.API;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    /// <summary>
    /// A data-structure containing market depth data. Contains a list of
    /// current bids and asks.
    /// </summary>
    [ComVisible(true)]
    public interface IDOM
    {
        #region Public Properties
        /// <summary>
        /// The most recent bid sizes.
        /// </summary>
        /// <value>The bid sizes.</value>

        IUintList BidSizes { get; }

        /// <summary>
        /// The most recent offer sizes.
        /// </summary>
        /// <value>The ask sizes.</value>

        IUintList AskSizes { get; }

        /// <summary>
        /// The most recent bid levels.
        /// </summary>
        /// <value>The bid levels.</value>

        IFloatList BidLevels { get; }

        /// <summary>
        /// The most recent offer levels.
        /// </summary>
        /// <value>The ask levels.</value>

        IFloatList AskLevels { get; }

        /// <summary>
        /// The timestamp of the last DOM message.
        /// </summary>
        /// <value>The last update.</value>

        double LastUpdate { get; }
        /// <summary>
        /// The bid and ask levels above are floats while LastUpdate is a double. Narrow other
        /// prices to float before comparing them with these levels.
        /// </summary>
        IStringList AskExchanges { get; }

        IStringList BidExchanges { get; }
        #endregion
       
        new string ToString();
    }
}
