/*
 * Account record for the ProtoSharp serializer; each Tag number fixes how that field is identified
 * when encoded.
 */
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	public class Account : NamedEntity
	{
		[Tag(3)]
		public int ClearingHouseID;
		[Tag(4)]
		public AccountType Type;
		[Tag(5)]
		public int TraderID;
		[Tag(6)]
		public int ParentID;
		[Tag(7)]
		public bool ReadOnly;
		[Tag(8)]
		public string Spec;
	}
}
