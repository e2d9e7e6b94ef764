/*
 * Balance record with account and currency IDs, a date and three amounts, under ProtoSharp tags 1
 * to 6.
 */
using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	public class Balance
	{
		[Tag(1)]
		public int AccountID;
		[Tag(2)]
		public int CurrencyID;
		[Tag(3)]
		public DateTime Date;
		[Tag(4)]
		public double Cash;
		[Tag(5)]
		public double RealizedPnL;
		[Tag(6)]
		public double Commissions;
	}
}
