/*
 * One version of an order's terms: quantity, type, prices, flags, time window, execution
 * instruction and session.
 */
using System;
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Data {
	public class OrderVersion : OrderChild {
		[Proto.Tag(3)]
		public int Quantity;

		[Proto.Tag(4)]
		public OrderType Type;

		[Proto.Tag(5)]
		public double Price;

		[Proto.Tag(6)]
		public double Price2;

		[Proto.Tag(7)]
		public OrderFlags Flags;
		
		/// <summary>
		/// Defaults to an empty string rather than null.
		/// </summary>
		[Proto.Tag(8)]
		public string Comments = string.Empty;

		[Proto.Tag(9)]
		public DateTime Start;

		[Proto.Tag(10)]
		public DateTime End;

		[Proto.Tag(11)]
		public ExecInst ExecInst;

		[Proto.Tag(12)]
		public TradingSession TradingSession;

        [Proto.Tag(13)]
        public string ExchangeOrderID;

		/// <summary>
		/// Shallow copy made with MemberwiseClone; any reference-typed field is shared with the
		/// original.
		/// </summary>
		public OrderVersion Clone() {
			return( (OrderVersion)MemberwiseClone() );
		}

	}
}
