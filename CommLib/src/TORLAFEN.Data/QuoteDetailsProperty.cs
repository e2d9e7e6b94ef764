/*
 * Name and value string pair serialized with tags 1 and 2.
 */
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	public class QuoteDetailsProperty
	{
		[Tag(1)]
		public string Name;

		[Tag(2)]
		public string Value;
	}
}
