/*
 * Tagged records for a client session: Session holds the details reported at start, SessionEnd
 * closes it by ID, and RemotingSession is a smaller separate record with its own session number,
 * start time and UUID.
 */
namespace TORLAFEN.Data
{
	using System;

	using ProtoSharp;
	using ProtoSharp.Core;

	public class Session : IDEntity
	{
		[Tag(2)]
		public string UserName;
		[Tag(3)]
		public string Address;
		[Tag(4)]
		public string AppTitle;
		[Tag(5)]
		public string Version;
		[Tag(6)]
		public string PublicKeyToken;
		[Tag(7)]
		public DateTime StartTime;
		[Tag(8)]
		public string APIVersion;
		[Tag(9)]
		public string FrameworkVersion;
		[Tag(10)]
		public int BrandId;
		[Tag(11)]
		public string OSVersion;
		[Tag(12)]
		public string APIServer;
		[Tag(13)]
		public string UUID;

		/// <summary>
		/// Reuses this session's ID and stamps the current UTC time, so the end record matches its
		/// start by ID.
		/// </summary>
		public SessionEnd GetSessionEnd()
		{
			return new SessionEnd
			{
				ID = ID,
				EndTime = DateTime.UtcNow
			};
		}
	}

	public class SessionEnd : IDEntity
	{
		[Tag(2)]
		public DateTime EndTime;
	}

	public class RemotingSession
	{ 
		public RemotingSession() { }
		
		[Tag(1)]
		public int SessionID;

		[Tag(2)]
		public DateTime StartTime;

		[Tag(3)]
		public string UUID;
	}
}
