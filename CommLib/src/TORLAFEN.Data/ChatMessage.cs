/*
 * Tagged wire records for user-to-user chat, which has a UTC timestamp and optional exception
 * text, and for channel news, which has a local-time timestamp. Both define SystemID -1.
 */
namespace TORLAFEN.Data
{
	using System;

	using ProtoSharp;
	using ProtoSharp.Core;

	public class ChatMessage
	{
		public const int SystemID = -1;
		[Tag(1)]public int FromUserID;
		[Tag(2)]public int ToUserID;
		[Tag(3)]
		public String Message;

		[Tag(4)]
		public DateTime Timestamp = DateTime.UtcNow;
		[Tag(5)]
		public String Exception;
	}

	public class NewsMessage
	{
		[Tag(1)]
		public int UserID;
		[Tag(2)]
		public int ChannelID;
		[Tag(3)]
		public String Message;
		[Tag(4)]
		public DateTime Timestamp = DateTime.Now;

		public const int SystemID = -1;
	}
}
