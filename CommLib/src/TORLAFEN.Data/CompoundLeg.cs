/*
 * One leg of a compound: contract, signed quantity and side are tagged, while CompoundID and LegNo
 * are not.
 */
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	public class CompoundLeg
	{
		[Tag(1)]
		public int ContractID;
		[Tag(2)]
		public int Quantity;

		public int CompoundID;
		public int LegNo;

		[Tag(3)]
		public string ContractSymbol;

		[Tag(4)]
		public OrderSide Side;
	}
}
