/*
 * Order record exchanged with the server. As a child entity its parent key is AccountID, so orders
 * are grouped in the child cache by account. Tag 1 is the inherited ID, and its own tags run from
 * 2 to 14, then 16 and 100 to 102.
 */
using System;
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Data {
	public class Order : IDChildEntity {
		[Proto.Tag(2)]
		public int UserID;
		
		[Proto.Tag(3)]
		public int AccountID;
		
		[Proto.Tag(4)]
		public OrderSide Side;

		[Proto.Tag(5)]
		public int ContractID;

		[Proto.Tag(6)]
		public bool Pit;

		[Proto.Tag(7)]
		public string Comments;

		[Proto.Tag(8)]
		public DateTime Timestamp;

		[Proto.Tag(9)]
		public OrderState CurrentState;

		[Proto.Tag(10)]
		public int PitGroupID;

        [Proto.Tag(11)]
        public int RouteID;

        [Proto.Tag(12)]
        public bool Short;

		[Proto.Tag(13)]
		public string PIN;

		[Proto.Tag(14)]
		public Compound CustomCompound;

		[Proto.Tag(16)]
		public DealQuote DealQuote;

		[Proto.Tag(100)]
		public string ExternalID;

		[Proto.Tag(101)]
		public int ProviderID;

        [Proto.Tag(102)]
        public int FailedProviderID;

        public override int ParentKey { get { return AccountID; } }
	}
}
