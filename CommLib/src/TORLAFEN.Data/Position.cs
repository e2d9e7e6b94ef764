/*
 * Position record holding account, contract, quantity, price and date under ProtoSharp tags 1 to
 * 5.
 */
using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	public class Position
	{
		[Tag(1)]
		public int AccountID;
		[Tag(2)]
		public int ContractID;
		[Tag(3)]
		public int Quantity;
		[Tag(4)]
		public double Price;
		[Tag(5)]
		public DateTime Date;
	}
}
