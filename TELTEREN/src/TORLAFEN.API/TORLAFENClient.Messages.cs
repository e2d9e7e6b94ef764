using System;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
    public partial class TORLAFENClient
    {
        /// <summary>
        /// Set by LoadOsmAlgoList so the next list is reported as Loaded. Any other list, including
        /// one the server sends unasked, is reported as Updated.
        /// </summary>
        bool algoListPending;

        #region Chat and news
        public void SendMessage(User Target, string Message)
        {
            SendChat(Target.ID, Message);
        }

        /// <summary>
        /// A message to a trader goes to the trader's user (a trader's ID is its user's).
        /// </summary>
        public void SendMessage(Trader Target, string Message)
        {
            SendChat(Target.ID, Message);
        }

        void SendChat(int to, string text)
        {
            Data.ChatMessage message = new Data.ChatMessage { FromUserID = UserID, ToUserID = to, Message = text, Timestamp = DateTime.UtcNow };
            // The local copy is kept only when Send reports success. Adding it under sync keeps it
            // together with the send.
            lock (sync)
                if (Send(new ClientRequest { Message = new MessageRequest { ChatMessage = message } }))
                    chat.Add(new ChatMessage(this, message));
        }

        /// <summary>
        /// Sends news to a channel; the server delivers it to the channel's readers, this user included.
        /// </summary>
        public void SendNewsMessage(Channel Channel, string Message)
        {
            Send(new ClientRequest { Message = new MessageRequest { NewsMessage = new Data.NewsMessage { UserID = UserID, ChannelID = Channel.ID, Message = Message, Timestamp = DateTime.UtcNow } } });
        }

        void ProcessMessage(MessageRequest request)
        {
            if (request.ChatMessage != null)
                ApplyChat(request.ChatMessage);
            if (request.NewsMessage != null)
                ApplyNews(request.NewsMessage);
            if (request.ChatMessages != null)
                request.ChatMessages.ForEach(ApplyChat);
            if (request.NewsMessages != null)
                request.NewsMessages.ForEach(ApplyNews);
        }

        /// <summary>
        /// A chat message the server returns with an Exception could not be delivered: OnError.
        /// </summary>
        void ApplyChat(Data.ChatMessage entity)
        {
            // An undelivered message's local copy is removed, and the error names the recipient's
            // ID.
            if (!string.IsNullOrEmpty(entity.Exception))
            {
                chat.RemoveUndelivered(entity);
                Raise(OnError, new TORLAFENError(this, entity.Exception, entity.ToUserID));
                return;
            }
            ChatMessage message = new ChatMessage(this, entity);
            chat.Add(message);
            // Only incoming messages raise OnUserMessage; the user's own messages are only
            // recorded.
            if (message.Incoming)
                Raise(OnUserMessage, UserOf(entity.FromUserID), entity.Message);
        }

        void ApplyNews(Data.NewsMessage entity)
        {
            NewsMessage message = new NewsMessage(this, entity);
            news.Add(message);
            Raise(OnNewsMessage, message.Channel, entity.Message);
        }
        #endregion

        #region OSM algorithms
        /// <summary>
        /// Asks for the OSM algorithm list: OnOsmAlgoListLoaded when it arrives.
        /// </summary>
        public void LoadOsmAlgoList()
        {
            algoListPending = true;
            Send(new ClientRequest { LoadOsmAlgo = new OsmAlgoListRequest { Dummy = true } });
        }

        /// <summary>
        /// The algorithm list the client holds, null until the server sends one.
        /// </summary>
        internal OSM.Info.IAlgoList AlgoList { get; private set; }

        void ProcessOsmAlgoList(OsmAlgoList list)
        {
            // A list without XML becomes an empty Algos element, so AlgoList is never null after
            // the first list.
            AlgoList = new OSM.Info.IAlgoList(list.XmlString ?? "<Algos/>");
            if (algoListPending)
            {
                // The flag is cleared so later lists are reported as updates.
                algoListPending = false;
                Raise(OnOsmAlgoListLoaded, AlgoList);
            }
            else
                Raise(OnOsmAlgoListUpdated);
        }
        #endregion
    }
}
