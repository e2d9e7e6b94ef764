/*
 * Value key pairing a contract ID with a pit or electronic flag. Ordering and equality compare the
 * ID first, then the flag, with electronic (false) first. The hash and the int conversion both
 * give the ID negated for pit.
 */
using System;

namespace TORLAFEN.Data
{
	public struct ContractKey: IComparable<ContractKey>
	{
		public readonly int ContractID;
		public readonly bool Pit;

		public ContractKey(int contractID, bool pit)
		{
			ContractID = contractID;
			Pit = pit;
		}

		public ContractKey Inverse
		{
			get { return new ContractKey(ContractID, !Pit); }
		}

		public override bool Equals(object obj)
		{
			if (obj is ContractKey == false)
				return false;

			var other = (ContractKey)obj;
			return CompareTo(other) == 0;
		}

		public int SignedContractID
		{
			// ID 42 gives -42 for pit and 42 for electronic; ID 0 gives 0 for both, so those two
			// keys share a hash but Equals still tells them apart.
			get { return (Pit ? -1 : 1)*ContractID; }
		}

		public override int GetHashCode()
		{
			return SignedContractID;
		}

		public static explicit operator int(ContractKey contractKey)
		{
			return contractKey.SignedContractID;
		}

		public int CompareTo(ContractKey other)
		{
			int result = ContractID.CompareTo(other.ContractID);
			if (result == 0)
				result = Pit.CompareTo(other.Pit);
			return result;
		}

		public static ContractKey GetElectronic(int id)
		{
			return new ContractKey(id, false);
		}

		public static ContractKey GetPit(int id)
		{
			return new ContractKey(id, true);
		}

		public override string ToString()
		{
			return ContractID.ToString() + (Pit ? "(pit)" : string.Empty);
		}
	}
}
