/*
 * Execution fill of an order; tags 1 and 2 (ID and OrderID) come from its base classes, so its own
 * tags start at 3.
 */
using System;
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Data {
	public class Fill : OrderChild {

		[Proto.Tag(3)]
		public int Quantity;

		[Proto.Tag(4)]
		public double Price;

		[Proto.Tag(5)]
		public string Comments;

		[Proto.Tag(6)]
		public bool Active;

		[Proto.Tag(7)]
		public DateTime Timestamp;

		[Proto.Tag(8)]
		public string ExternalID;

		[Proto.Tag(9)]
		public double Commission;

		[Proto.Tag(10)]
		public FillType FillType;

        [Proto.Tag(11)]
        public int ContractID;

        [Proto.Tag(12)]
        public string ExchangeOrderID;

        [Proto.Tag(13)]
        public int ExecutionProviderID;

        [Proto.Tag(14)]
        public string ExecID;

		[Proto.Tag(15)]
		public Contract OnTheFlyContract;

		/// <summary>
		/// MemberwiseClone makes a shallow copy, so OnTheFlyContract is the same object in both
		/// fills and a change made through one shows in the other.
		/// </summary>
		public virtual Fill Clone() {
			return( (Fill)MemberwiseClone() );
		}

	}
}
