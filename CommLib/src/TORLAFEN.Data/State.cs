/*
 * Order state records: State logs a move to NewState, and ExtOrderState carries the total and
 * filled quantity and the average price.
 */
using System;
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Data {
	public class State : OrderChild {
		[Proto.Tag(3)]
		public OrderState NewState;

		[Proto.Tag(4)]
		public string Comments;

		[Proto.Tag(5)]
		public DateTime Timestamp;
	}

	public class ExtOrderState : OrderChild {
		[Proto.Tag(11)]
		public int TotalQty;

		[Proto.Tag(12)]
		public int FilledQty;

		[Proto.Tag(13)]
		public double AvgPrice;
	}
	
}
