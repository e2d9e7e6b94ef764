/*
 * Named group of compound position legs for one account, with Timestamp and CloseTimestamp, a
 * Broken flag, the Legs list and ProtoSharp tags 3 to 8.
 */
using System;
using System.Collections.Generic;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	public class CompoundPositionGroup : NamedEntity
	{
		[Tag(3)]
		public int AccountID;
		[Tag(4)]
		public CompoundType Type;
		[Tag(5)]
		public DateTime Timestamp;
		[Tag(6)]
		public DateTime CloseTimestamp;
		[Tag(7)]
		public bool Broken;
		[Tag(8)]
		public List<CompoundLeg> Legs;
	}
}
