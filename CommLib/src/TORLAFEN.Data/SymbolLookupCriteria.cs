/*
 * Symbol search request: text, contract kinds, a record limit and exchange, group and type
 * filters, sent as a tagged IDEntity. AdditionalExpression joins one more criteria object through
 * an operator.
 */
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	public class SymbolLookupCriteria : IDEntity
	{
		[Tag(10)]
		public string SearchText;
		[Tag(11)]
		public System.Collections.Generic.List<ContractKind> ContractKinds;
		[Tag(12)]
		public int MaxRecords;
		[Tag(13)]
		public SymbolLookupMode Mode;
		[Tag(14)]
		public int ExchangeID;
		[Tag(15)]
		public int ContractGroupID;
		[Tag(16)]
		public ContractType ContractType;
		[Tag(17)]
		public bool ByBaseContractsOnly;
		[Tag(18)]
		public bool OptionsRequired;
		[Tag(19)]
		public SymbolLookupCriteriaOptionType OptionType;
		[Tag(20)]
		public int ParentContractID;
		[Tag(21)]
		public int BaseContractID;
		[Tag(22)]
		public CompoundType CompoundType;
		/// <summary>
		/// The operand is a full SymbolLookupCriteria with its own AdditionalExpression, so
		/// criteria can form a chain.
		/// </summary>
		[Tag(23)]
		public SymbolLookupExpression AdditionalExpression;
		[Tag(24)]
		public SymbolLookupCriteriaLockingType LockingType;
	}

	/// <summary>
	/// Pairs an operator with the next criteria in the chain.
	/// </summary>
	public class SymbolLookupExpression
	{
		[Tag(1)]
		public SymbolLookupOperator Operator;
		[Tag(2)]
		public SymbolLookupCriteria Operand;
	}
}
