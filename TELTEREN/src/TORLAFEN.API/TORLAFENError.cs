using System;

namespace TORLAFEN.API
{
    /// <summary>
    /// An error the server reports, about the user or trader it names (0: none).
    /// </summary>
    public class TORLAFENError : Exception
    {
        readonly TORLAFENClient client;
        readonly int userID;

        /// <summary>
        /// Made without a client, so Trader always gives null for such an error.
        /// </summary>
        public TORLAFENError(string message)
            : this(null, message, 0)
        {
        }

        internal TORLAFENError(TORLAFENClient client, string message, int userID)
            : base(message)
        {
            this.client = client;
            this.userID = userID;
        }

        public Trader Trader
        {
            // With a client, the trader is looked up by the stored userID each time this is read.
            get { return client != null ? client.Traders[userID] : null; }
        }
    }
}
