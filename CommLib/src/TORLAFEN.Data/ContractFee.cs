/*
 * Fee entry for a base contract, pit flag, clearing house and currency, holding the fee type and
 * its value.
 */
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Data {
	public class ContractFee {
		[Proto.Tag(1)]
		public int BaseContractID;

		[Proto.Tag(2)]
		public bool Pit;

		[Proto.Tag(3)]
		public int ClearingHouseID;

		[Proto.Tag(4)]
		public int CurrencyID;

		[Proto.Tag(5)]
		public FeeType FeeType;
		
		[Proto.Tag(6)]
		public double Value;
	}
}
