/*
 * Command issued for an order, with its type, state, result comments and time, and the identifiers
 * that link it to the exchange, the provider and the software.
 */
using System;
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Data {
	public class OrderCommand : OrderChild {

		[Proto.Tag(3)]
		public DateTime Timestamp;

		[Proto.Tag(4)]
		public CommandType Type;
		
		[Proto.Tag(5)]
		public CommandState State;
		
		[Proto.Tag(6)]
		public string ResultComments;
		
		[Proto.Tag(7)]
		public DateTime ResultTimestamp;

		[Proto.Tag(8)]
		public string ClOrdID;

		[Proto.Tag(9)]
		public string ExchangeOrderID;

		[Proto.Tag(10)]
		public int ExecutionProviderID;

		[Proto.Tag(11)]
		public int SoftwareID;

	}
}
