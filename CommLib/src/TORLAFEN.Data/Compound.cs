using System;
using System.Collections.Generic;
using System.Text;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	/// <summary>
	/// A multi-leg instrument; the name for it is built from its leg declarations.
	/// </summary>
	public class Compound
	{
		public int ID;

		[Tag(10)]
		public CompoundType CompoundType;

		[Tag(11)]
		public List<CompoundLeg> Legs;

		[Tag(12)]
		public int BaseContractID;

		public struct CommonLegDeclaration
		{
			public int Quantity;
			public DateTime ExpirationDate;
			public bool IsOption;
			public bool IsFuture;
			public bool IsEquity;
			public bool IsForex;
			public string MonthYear;
			public string Suffix;
		}

		/// <summary>
		/// Builds a name from the base symbol, the type abbreviation and one entry per leg. For
		/// example, legs +1 H4 and -1 M4 with no suffix give the symbol, the abbreviation, then
		/// "+H4,-M4": the sign is shown because quantities are mixed, and the count is dropped
		/// because every quantity is ±1.
		/// </summary>
		public string ComposeContractName(string baseSymbol, DateTime expirationDate, List<CommonLegDeclaration> legs)
		{
			bool justYears = true;
			bool aggregated = true;
			bool unitQuantity = true;
			int nOptions = 0;
			string groupMonthYear = string.Empty;	// explicit month year common to all products?
			DateTime groupExpDate = expirationDate;
			bool equityCompounded = false;
			bool forexCompounded = false;

			foreach (var leg in legs)
			{
				// Keeps the earliest leg expiration. A MinValue seed is replaced by the first leg.
				if (leg.ExpirationDate < groupExpDate || groupExpDate == DateTime.MinValue)
					groupExpDate = leg.ExpirationDate;
				int qty = leg.Quantity;

				if (!string.IsNullOrEmpty(leg.MonthYear))
				{
					// The first non-empty MonthYear becomes the group value. Legs without one do
					// not affect justYears.
					if (groupMonthYear == string.Empty)
						groupMonthYear = leg.MonthYear;
					justYears &= leg.MonthYear == groupMonthYear;
				}
				if (leg.IsEquity)
				{
					equityCompounded = true;
				}
				if (leg.IsForex)
				{
					forexCompounded = true;
				}

				nOptions += leg.IsOption ? 1 : 0;
				// An empty legs list leaves all three flags true, so only the symbol, the delivery
				// and the abbreviation are emitted.
				unitQuantity &= Math.Abs(qty) == 1;
				aggregated &= qty > 0;
			}

			StringBuilder builder = new StringBuilder();
			// first Cut/Trim the product symbol off the contract spaces,
			// e.g. Take `EUREDEC' off `EUREDEC DEC03 - DEC04'.
			string sym = baseSymbol;
			// The test is > 0, not >= 0, so a symbol that starts with a space is kept whole.
			if (sym.IndexOf(' ') > 0)
				sym = sym.Remove(sym.IndexOf(' '), sym.Length - sym.IndexOf(' '));
			builder.AppendFormat("{0}", sym);

			// if all of the deliveries in this compound are the same
			// append this delivery right after the symbol
			if (justYears)
			{
				if (equityCompounded)
				{
					builder.Append(" ");
				}
				builder.Append(groupMonthYear);
			}

			// Forex compounds get a bare space instead of the type abbreviation.
			if (forexCompounded)
			{
				builder.Append(" ");
			}
			else
			{
				builder.AppendFormat(" {0} ", Tools.MakeAbbrev(CompoundType.ToString()));
			}

			int i = 0;
			foreach (var leg in legs)
			{
				int qty = leg.Quantity;
				// if all of the quantities are positive, we just skip the sign
				if (!aggregated)
					builder.Append(qty > 0 ? "+" : "-");

				// only append quantity if units are not all absolutely one
				if (!unitQuantity)
					builder.Append(Math.Abs(qty).ToString());

				if (!string.IsNullOrEmpty(leg.MonthYear))
				{
					if (!unitQuantity)
						builder.Append(" ");
					// With a shared delivery, that delivery was already printed after the symbol,
					// so each leg shows only its suffix.
					if (!justYears)
					{
						builder.Append(leg.MonthYear);
						if (leg.IsEquity)
						{
							builder.Append(" ");
						}
					}
					builder.Append(leg.Suffix);
				}
				// Puts a comma between legs but not after the last one.
				if (++i < legs.Count)
					builder.Append(",");
			}

			return builder.ToString();
		}
	}
}
