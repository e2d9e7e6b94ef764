/*
 * Wraps chat and news messages for display and keeps them in lists where every operation takes a
 * lock on the underlying list, so one thread can add while another reads. Chat messages work out
 * their direction and the other user from the client's current user ID, and news messages resolve
 * their channel name through the client's channel table.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
    public class ChatMessage
    {
        readonly TORLAFENClient client;
        internal readonly Data.ChatMessage Entity;

        internal ChatMessage(TORLAFENClient client, Data.ChatMessage entity)
        {
            this.client = client;
            Entity = entity;
        }

        /// <summary>
        /// True for a message sent to this user, false for one this user sent.
        /// </summary>
        public bool Incoming { get { return Entity.ToUserID == client.UserID && Entity.FromUserID != client.UserID; } }

        /// <summary>
        /// The other user: the sender of an incoming message, the receiver of an outgoing one.
        /// </summary>
        public User User { get { return client.UserOf(Incoming ? Entity.FromUserID : Entity.ToUserID); } }

        public string Message { get { return Entity.Message; } }
        public DateTime Timestamp { get { return Entity.Timestamp; } }

        public override string ToString()
        {
            // Incoming and User are worked out again on every call, from the client's current user
            // ID; a message from this user to this user counts as outgoing.
            return string.Format("{0} {1}: {2}", Incoming ? "from" : "to", User, Message);
        }
    }

    public class ChatMessages
    {
        readonly List<ChatMessage> items = new List<ChatMessage>();

        /// <summary>
        /// Count and the indexer each take the lock on their own, so a Clear between them can leave
        /// an index taken from an earlier Count out of range.
        /// </summary>
        public int Count { get { lock (items) return items.Count; } }

        public ChatMessage this[int index]
        {
            get { lock (items) return items[index]; }
        }

        internal void Add(ChatMessage message)
        {
            lock (items) items.Add(message);
        }

        internal void Clear()
        {
            lock (items) items.Clear();
        }

        /// <summary>
        /// Takes back the last message this user sent that the server could not deliver.
        /// </summary>
        internal void RemoveUndelivered(Data.ChatMessage entity)
        {
            lock (items)
            {
                // Searches from the end for an outgoing message to the same recipient with the
                // same text, so of two identical sends only the later one is removed; when none
                // matches the list stays as it is.
                int i = items.FindLastIndex(m => !m.Incoming && m.Entity.ToUserID == entity.ToUserID && m.Message == entity.Message);
                if (i >= 0)
                    items.RemoveAt(i);
            }
        }

        public override string ToString()
        {
            return string.Format("ChatMessages ({0})", Count);
        }
    }

    public class NewsMessage
    {
        readonly TORLAFENClient client;
        internal readonly Data.NewsMessage Entity;

        internal NewsMessage(TORLAFENClient client, Data.NewsMessage entity)
        {
            this.client = client;
            Entity = entity;
        }

        /// <summary>
        /// The name of the channel.
        /// </summary>
        public string Channel
        {
            // Falls back to the channel ID as text when the client's channel table yields null, so
            // a channel not known yet still shows something.
            get { Channel channel = client.Channels[Entity.ChannelID]; return channel != null ? channel.Name : Entity.ChannelID.ToString(); }
        }

        public string Message { get { return Entity.Message; } }
        public DateTime Timestamp { get { return Entity.Timestamp; } }

        public override string ToString()
        {
            return Channel + ": " + Message;
        }
    }

    public class NewsMessages
    {
        readonly List<NewsMessage> items = new List<NewsMessage>();

        public int Count { get { lock (items) return items.Count; } }

        public NewsMessage this[int index]
        {
            get { lock (items) return items[index]; }
        }

        internal void Add(NewsMessage message)
        {
            lock (items) items.Add(message);
        }

        internal void Clear()
        {
            lock (items) items.Clear();
        }

        public override string ToString()
        {
            return string.Format("NewsMessages ({0})", Count);
        }
    }
}
