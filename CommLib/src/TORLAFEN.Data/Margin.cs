/*
 * Margin per contract, keyed by BaseContractID, so the int cache holds one entry per base
 * contract.
 */
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	// margin requirement for 1 contract
	public class Margin : IDEntityEx
	{
		[Tag(1)]
		public int BaseContractID;
		[Tag(2)]
		public double Initial;
		[Tag(3)]
		public double Maintenance;

		public override int PrimaryKey
		{
			get { return BaseContractID; }
		}
	}
}
