/*
 * Base contract record whose tagged fields are serialized through ProtoSharp. Key returns
 * ProviderName, which is used for name-keyed caching, and two enums are packed into the single
 * Kind field.
 */
using System;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	public class BaseContract : NamedEntityEx
	{		
		[Tag(2)]
		public string Name;

		[Tag(3)]
		public string PitName;

		[Tag(4)]
		public string ProviderName;

		[Tag(5)]
		public string Description;

		[Tag(6)]
		public int PriceFormat;

		[Tag(7)]
		public int PriceMultiplier;

		[Tag(8)]
		public int GroupID;

		[Tag(9)]
		public bool Active;

		[Tag(10)]
		public ContractType Type;

		[Tag(11)]
		public TimeSpan PitStartTime;

		[Tag(12)]
		public TimeSpan PitStopTime;

		[Tag(13)]
		public TimeSpan StartTime;

		[Tag(14)]
		public TimeSpan StopTime;

		[Tag(15)]
		public TimeSpan DayClose;

		/// <summary>
		/// Packs ContractKind in the low 16 bits and CompoundType in the bits above.
		/// </summary>
		[Tag(18)]
		public int Kind;

		[Tag(19)]
		public double TickSize;

		[Tag(20)]
		public int ExchangeID;

		[Tag(21)]
		public string Symbol;

		[Tag(22)]
		public int CurrencyID;

		[Tag(23)]
		public double ContractSize;

		[Tag(24)]
		public string ParentSymbol;

		[Tag(25)]
		public string ExchangeName;

		[Tag(26)]
		public string CurrencyName;

		[Tag(27)]
		public int FrontExpirationMonth;

		public override string Key
		{
			get { return ProviderName; }
		}

		public override string ToString()
		{
			return string.Format("{0} {1}/{2} {3}", ProviderName, Name, PitName, Description);
		}

		public ContractKind ContractKind
		{
			get { return (ContractKind)(Kind & 0x0000ffff); }
			// Keeps bits 16 to 30 and replaces the low 16; Kind 0x00030002 set to ContractKind 5
			// becomes 0x00030005.
			set { Kind = (Kind & 0x7fff0000)|((int)value & 0x0000ffff); }
		}

		public CompoundType CompoundType
		{
			get { return (CompoundType)(Kind >> 16); }
			// Keeps the low 16 bits and shifts the value above them; Kind 0x2 with CompoundType 3
			// becomes 0x00030002.
			set	{ Kind = (Kind & 0xffff)|((int)value << 16); }
		}

		// zero for options, -1 otherwise
		public int DefaultID
		{
			get { return ContractKind == ContractKind.Option ? 0 : -1; }
		}

		/// <summary>
		/// Untagged, unlike the fields above.
		/// </summary>
		public Contract FirstContract;
	}
}
