/*
 * Contract record with helpers that format its expiration as month codes and option suffixes, and
 * that store forex-forward tenors as dates. ExpirationMonth is read as year*100+month, with the
 * month from % 100 and the year from / 100. Caching registers each contract under its parent key
 * and also under Symbol.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ProtoSharp.Core;


namespace TORLAFEN.Data
{
	public class Contract : NameChildEntity
	{
		[Tag(2)]
		public string Symbol;				// market symbol: stock symbol, etc.

		[Tag(3)]
		public string BaseSymbol;			// products

		[Tag(4)]
		public int CurrencyID;

		[Tag(6)]
		public double TickSize;
		[Tag(7)]
		public double ContractSize;

		[Tag(8)]
		public DateTime ExpirationDate;
		/// <summary>
		/// Read as year*100+month; 0 or a month part of 0 yields empty month strings.
		/// </summary>
		[Tag(9)]
		public int ExpirationMonth;

		[Tag(10)]
		public int ParentID;
		[Tag(11)]
		public ContractKind ContractKind;
		[Tag(12)]
		public double Strike;
		[Tag(13)]
		public bool Put;			// if set Put, otherwise Call
		[Tag(14)]
		public bool European;
		[Tag(16)]
		public Compound Compound;

		[Tag(17)]
		public int BaseContractID;
		[Tag(18)]
		public string EleSymbol;
		[Tag(19)]
		public string PitSymbol;
		[Tag(20)]
		public string ParentSymbol;

		[Tag(22)]
		public string CurrencyName;

		[Tag(23)]
		public int FirstChildOptionsID;		// The first child options contract id (maybe an synthetic contract)
		[Tag(24)]
		public ExpirationType ExpirationType;
		[Tag(25)]
		public EquityOptionsType EquityOptionsType;

		public bool IsAvailable
		{
			get { return IsValid && !Deleted; }
		}

		public override string ToString()
		{
			return Symbol;
		}

		/// <summary>
		/// Untagged, and combined with Deleted in IsAvailable.
		/// </summary>
		public bool IsValid;

		// primarily, relevant to synthetic contracts
		[Tag(26)]
		public bool Deleted;

		// expiration time which is different from product default for Eurodollar
		[Tag(27)]
		public DateTime ExpirationTime;

		public string MonthYear
		{
			get
			{
				if (ContractKind == ContractKind.EquityOption)
				{
					return GetEquityOptionsExpiration(ExpirationType, ExpirationMonth);
				}
				return GetMonthYear(ExpirationMonth);
			}
		}

		/// <summary>
		/// A forex forward stores its tenor as a number of days after this date in ExpirationDate.
		/// </summary>
		private static DateTime TenorBaseExpirationDate = new DateTime(2100, 1, 1);

		/// <summary>
		/// 2100-01-04 is 3 days after the base, giving (Tenor)3 if that is within the enum's value
		/// count; dates on or before the base give Unknown.
		/// </summary>
		public static Tenor GetTenorFromDate(DateTime dt)
		{
			if (dt > TenorBaseExpirationDate)
			{
				int tenor = (dt - TenorBaseExpirationDate).Days;
				if (tenor < Enum<Tenor>.GetValues().Length)
					return (Tenor)tenor;
			}
			return Tenor.Unknown;
		}

		private static DateTime GetDateFromTenor(Tenor tenor)
		{
			return TenorBaseExpirationDate.AddDays((int)tenor);
		}

		public Tenor Tenor
		{
			get
			{
				if (ContractKind == ContractKind.ForexForward)
					return GetTenorFromDate(ExpirationDate);
				else
					return Tenor.Unknown;
			}
			set
			{
				// Only forex forwards accept a tenor; any other kind throws.
				if (ContractKind == ContractKind.ForexForward)
					ExpirationDate = GetDateFromTenor(value);
				else
					throw new Exception("Cannot set tenor for " + ContractKind);
			}
		}

		/// <summary>
		/// For ExpirationMonth 2406, the default case gives "JUN24"; an ExpirationMonth of 0, or a
		/// month part of 0, gives an empty string.
		/// </summary>
		public static string GetEquityOptionsExpiration(ExpirationType ExpirationType, int ExpirationMonth)
		{
			if (ExpirationMonth == 0 || ExpirationMonth % 100 == 0)
				return string.Empty;
			var month = CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames[ExpirationMonth % 100 - 1].ToUpper();
			switch (ExpirationType)
			{
				case ExpirationType.Week1:
				case ExpirationType.Week2:
				case ExpirationType.Week3:
				case ExpirationType.Week4:
				case ExpirationType.Week5:
					return string.Format("{0}WK{1}", month, (int)ExpirationType);
				case ExpirationType.Quarterly:
					// 2406 gives quarter (6-1)/3+1 = 2, so "2Q24".
					return string.Format("{0}Q{1:d2}", (ExpirationMonth % 100 - 1) / 3 + 1, ExpirationMonth / 100);
				case ExpirationType.WednesdayMidMonth:
				default:
					return string.Format("{0}{1:d2}", month, ExpirationMonth / 100);
			}
		}



		// array of month-year deliveries for descendants mostly for futures
		public const string Months = "FGHJKMNQUVXZ";

		/// <summary>
		/// 2412 gives Months[11] = 'Z' plus the last year digit, so "Z4".
		/// </summary>
		public static string GetMonthYear(int ExpirationMonth)
		{
			return ExpirationMonth == 0 || ExpirationMonth % 100 == 0 ?
				string.Empty : Months[ExpirationMonth%100-1] + ((ExpirationMonth / 100) % 10).ToString();
		}

		/// <summary>
		/// Same parts as GetMonthYear but in reverse order: 2412 gives "4Z".
		/// </summary>
		public string YearMonth
		{
			get
			{
				return ExpirationMonth == 0 || ExpirationMonth % 100 == 0 ?
					string.Empty : ((ExpirationMonth / 100) % 10).ToString() + Months[ExpirationMonth % 100 - 1];
			}
		}

		// option suffix C100.5
		public string Suffix
		{
			get
			{
				return GetSuffix(ContractKind, Put, Strike);
			}
		}

		/// <summary>
		/// An Option with Strike 100.5 gives "C100.5" after rounding to 5 decimals; an EquityOption
		/// gives "100.5 C"; every other kind gives an empty string.
		/// </summary>
		public static string GetSuffix(ContractKind ContractKind, bool Put, double Strike)
		{
			if (ContractKind == ContractKind.Option)
				return string.Format("{0}{1}", Put ? "P" : "C", Math.Round(Strike * 100000) / 100000);
			if (ContractKind == ContractKind.EquityOption)
				return string.Format("{0} {1}", Strike, Put ? "P" : "C");
			return string.Empty;
		}

		public override string ParentKey
		{
			get { return BaseSymbol; }
		}

		public Contract Clone()
		{
			// MemberwiseClone is shallow, so the clone shares Compound and other reference fields.
			return (Contract)MemberwiseClone();
		}

		/// <summary>
		/// Registers via ChildEntity and again under Symbol, so a contract can be found by either
		/// key.
		/// </summary>
		public static void CacheItem<T>(T item) where T: Contract
		{
			ChildEntity<string>.CacheItem(item);
			Cache.Put(item.Symbol, item);
		}

		/// <summary>
		/// Removes both entries that CacheItem adds.
		/// </summary>
		public new static void DeleteItem<T>(T item) where T: Contract
		{
			ChildEntity<string>.DeleteItem(item);
			Cache<string, T>.Remove(item.Symbol);
		}

		public static void CacheList<T>(IEnumerable<T> list) where T: Contract
		{
			if (list != null)
				foreach (T item in list)
				{
					CacheItem(item);
				}
		}
	}
}
