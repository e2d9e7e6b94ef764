/*
 * Tagged record tying a command to a session and a software ID.
 */
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	public class CommandSessionRec
	{
		[Tag(2)]
		public int CommandID;
		[Tag(3)]
		public int SessionID;
		[Tag(4)]
		public int SoftwareID;
	}
}
