/*
 * Serializable allocation blocks: a block holds a rule, a name and items that pair an account with
 * a weight and an index, and a per-user list groups blocks.
 */
using System;
using System.Collections.Generic;
using ProtoSharp.Core;
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Data {

	public class AllocationBlockItemDesc {
		[Proto.Tag(1)]
		public int AccountId;

		[Proto.Tag(2)]
		public int Weight;

		[Proto.Tag(3)]
		public int Index;

		public int AllocationBlockId; // No proto
	}

	public class AllocationBlockDesc {
		[Proto.Tag(1)]
		public AllocationRule AllocationRule;

		[Proto.Tag(2)]
		public string Name;

		/// <summary>
		/// Starts as an empty list, unlike Items below, which stays null until assigned.
		/// </summary>
		[Proto.Tag(3)]
		public List<AllocationBlockItemDesc> AllocationMap = new List<AllocationBlockItemDesc>();

		public int Id; // No proto
		public int UserId; // No proto
	}

	public class UserAllocationBlockList {

		[Proto.Tag(1)]
		public int UserId;

		[Proto.Tag(2)]
		public List<AllocationBlockDesc> Items;
	}

}
