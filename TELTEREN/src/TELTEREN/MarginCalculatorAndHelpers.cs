using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;
using TORLAFEN.API;

namespace TELTEREN
{
	/// <summary>
	/// Allows to access a set of utility methods that convert different types to a string representation and vise versa.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-2007908FB57C")]
	public class Strings : IStrings
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public Strings() {}
		/// <summary>
		/// An array of strings containing string representation of the OrderType enumeration.
		/// </summary>
		public string[] OrderTypeNames { get { return TORLAFEN.API.Strings.OrderTypeNames; } }
		/// <summary>
		/// An array of strings containing string representation of the number of prices required by the OrderType enumeration.
		/// </summary>
		public string[] OrderTypeFmts { get { return TORLAFEN.API.Strings.OrderTypeFmts; } }
		/// <summary>
		/// An array of strings containing string representation of the ContractType enumeration.
		/// </summary>
		public string[] ContractTypeName { get { return TORLAFEN.API.Strings.ContractTypeName; } }
		/// <summary>
		/// A string containing official month code symbols, e.g. "FGHJKMNQUVXZ".
		/// </summary>
		public string ContractMonths { get { return "FGHJKMNQUVXZ"; } }
		/// <summary>
		/// This method is used to get a string mask that can be used for displaying price along with decimal point separators.
		/// Example: GetPriceMask(3, 0.001) will return "0.000".
		/// </summary>
		/// <param name="PriceFormat">Number of digits after decimal point.</param>
		/// <param name="TickSize">Minimal tick size, usually this is the Contract.TickSize property</param>
		/// <returns>Price format to be used for displaying prices.</returns>
		public string GetPriceMask(Int32 PriceFormat, Double TickSize)
		{
return TORLAFEN.API.Strings.GetPriceMask(PriceFormat, TickSize);		}
		/// <summary>
		/// Converts a generic price to a string representation.
		/// </summary>
		/// <param name="PriceFormat">Number of digits after decimal point.</param>
		/// <param name="PriceMultiplier">Price multiplier value.</param>
		/// <param name="TickSize">Minimal tick size, usually this is the Contract.TickSize property</param>
		/// <param name="Price">The value of price.</param>
		/// <returns>Price representation.</returns>
		public string PriceToString(Int32 PriceFormat, Int32 PriceMultiplier, Double TickSize, Double Price)
		{
return TORLAFEN.API.Strings.PriceToString(PriceFormat, PriceMultiplier, TickSize, Price);		}
		/// <summary>
		/// Converts an average price to a string representation.
		/// </summary>
		/// <param name="PriceFormat">Number of digits after decimal point.</param>
		/// <param name="PriceMultiplier">Price multiplier value.</param>
		/// <param name="TickSize">Minimal tick size, usually this is the Contract.TickSize property</param>
		/// <param name="Price">The value of price.</param>
		/// <returns>Price representation.</returns>
		public string AvgPriceToString(Int32 PriceFormat, Int32 PriceMultiplier, Double TickSize, Double Price)
		{
return TORLAFEN.API.Strings.AvgPriceToString(PriceFormat, PriceMultiplier, TickSize, Price);		}
		/// <summary>
		/// Truncates a part of the string `str` containing from the beginning up to the first occurrence of the string `separator`. Returns empty string if the separator not found.
		/// </summary>
		/// <param name="str">A string which head is to be truncated</param>
		/// <param name="separator">Separator</param>
		/// <returns>Truncated head string</returns>
		public string Head(string str, string separator)
		{
// COM callers can pass null strings. Both arguments go through Converter.CheckNull before reaching
// the native helper.
return TORLAFEN.API.Strings.Head(Converter.CheckNull(str), Converter.CheckNull(separator));		}
		/// <summary>
		/// Truncates a part of the string `str` containing from the beginning up to the first occurrence of the string `separator`. Returns the full original string if the separator not found.
		/// </summary>
		/// <param name="str">A string which tail is to be truncated</param>
		/// <param name="separator">Separator</param>
		/// <returns>Truncated tail string</returns>
		public string Tail(string str, string separator)
		{
// Null handling is the same as in Head.
return TORLAFEN.API.Strings.Tail(Converter.CheckNull(str), Converter.CheckNull(separator));		}
		/// <summary>
		/// UTC execution time text representation.
		/// </summary>
		/// <param name="value">Time.</param>
		/// <returns>Text representation of a time stamp.</returns>
		public string UTCExecutionTimeToText(Double value)
		{
// value is an OLE Automation date: whole days plus a fraction of a day, so a fraction of 0.5 is
// 12:00. DateTime.FromOADate throws ArgumentException for values outside its supported range, and
// this happens before the native call runs.
return TORLAFEN.API.Strings.UTCExecutionTimeToText(DateTime.FromOADate(value));		}
		/// <summary>
		/// Execution time text representation.
		/// </summary>
		/// <param name="value">Execution time.</param>
		/// <returns>Text representation of a time stamp.</returns>
		public string ExecutionTimeToText(Double value)
		{
// Uses the same OLE Automation conversion as UTCExecutionTimeToText. Out-of-range values throw
// before formatting.
return TORLAFEN.API.Strings.ExecutionTimeToText(DateTime.FromOADate(value));		}
		/// <summary>
		/// Checks if a time is a default time.
		/// </summary>
		/// <param name="value">Time.</param>
		/// <returns>true - if the time is the default time,
		/// false - otherwize.</returns>
		public bool IsDefaultTime(Double value)
		{
// The value is converted first, so an out-of-range double throws here instead of returning false.
return TORLAFEN.API.Strings.IsDefaultTime(DateTime.FromOADate(value));		}
		/// <summary>
		/// Converts a time stamp text representation to a time stamp.
		/// </summary>
		/// <param name="text">Time stamp in text representation.</param>
		/// <param name="defaultvalue">Default time.</param>
		/// <param name="minimumtime">Minimum time.</param>
		/// <returns>Time stamp</returns>
		public Double TextToExecutionTime(string text, Double defaultvalue, Double minimumtime)
		{
// Both bounds are converted to DateTime, and the result is converted back with ToOADate.
// FromOADate rounds to the nearest millisecond, so the returned double can differ slightly from an
// equal input.
return TORLAFEN.API.Strings.TextToExecutionTime(Converter.CheckNull(text), DateTime.FromOADate(defaultvalue), DateTime.FromOADate(minimumtime)).ToOADate();		}
		/// <summary>
		/// Formats order side for a contract.
		/// </summary>
		/// <param name="contract">TORLAFEN contract.</param>
		/// <param name="Side">Order side.</param>
		/// <returns>Formatted String.</returns>
		public string FormatSide(IContract contract, OrderSide Side)
		{
// The cast requires this assembly's Contract class. Any other IContract implementation throws
// InvalidCastException, and null throws NullReferenceException when _native is read.
return TORLAFEN.API.Strings.FormatSide(((Contract)contract)._native, Side);		}
		/// <summary>
		/// Formats order side for equity option.
		/// </summary>
		/// <param name="Side">Order side.</param>
		/// <returns>Formatted String.</returns>
		public string FormatEquityOptionSide(OrderSide Side)
		{
return TORLAFEN.API.Strings.FormatEquityOptionSide(Side);		}
		/// <summary>
		/// Formats order side for short equity option.
		/// </summary>
		/// <param name="Side">Order side.</param>
		/// <returns>Formatted String.</returns>
		public string FormatShortEquityOptionSide(OrderSide Side)
		{
return TORLAFEN.API.Strings.FormatShortEquityOptionSide(Side);		}
		/// <summary>
		/// Formats order side for short equity.
		/// </summary>
		/// <param name="Side">Order side.</param>
		/// <returns>Formatted String.</returns>
		public string FormatShortEquitySide(OrderSide Side)
		{
return TORLAFEN.API.Strings.FormatShortEquitySide(Side);		}
		/// <summary>
		/// Returns string representation of the specified TradingSession enumerator.
		/// </summary>
		/// <param name="tradingSession">TradingSession enumerator.</param>
		/// <returns>String representation of the enumerator.</returns>
		public string FormatTradingSession(TradingSession tradingSession)
		{
return TORLAFEN.API.Strings.FormatTradingSession(tradingSession);		}
		/// <summary>
		/// Formats quantity according to the specified contract type.
		/// </summary>
		/// <param name="contract">TORLAFEN contract.</param>
		/// <param name="quantity">Quantity.</param>
		/// <returns>Formatted string.</returns>
		public string FormatQuantity(IContract contract, Int32 quantity)
		{
// Uses the same Contract cast as FormatSide, so null or a foreign IContract implementation throws.
return TORLAFEN.API.Strings.FormatQuantity(((Contract)contract)._native, quantity);		}
		/// <summary>
		/// Checks if quantity formatting required for contract.
		/// </summary>
		/// <param name="contract">TORLAFEN contract.</param>
		/// <returns>true - if contract has fixed tick size that might be greater than 1 (meaning that price is not a decimal);
		/// false - otherwise.</returns>
		public bool QuantityFormattingRequired(IContract contract)
		{
// Same Contract cast requirement as FormatQuantity.
return TORLAFEN.API.Strings.QuantityFormattingRequired(((Contract)contract)._native);		}
	}
	
	/// <summary>
	/// Value that associates volume with a price. And a time stamp.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-200757D22F7F")]
	public class VolPrice : IVolPrice
	{
		/// <summary>
		/// Copy of a native object.
		/// </summary>
		internal TORLAFEN.API.VolPrice _native;
		/// <summary>
		/// Leaves _native at its default, so a subclass must set it before Volume, Price or
		/// TimeStamp is read.
		/// </summary>
		protected VolPrice() {}
		public VolPrice(TORLAFEN.API.VolPrice init) { _native = init; }
		/// <summary>
		/// Volume.
		/// </summary>
		public Int32 Volume { get { return _native.Volume; } }
		/// <summary>
		/// Price.
		/// </summary>
		public Double Price { get { return _native.Price; } }
		/// <summary>
		/// Time stamp.
		/// </summary>
		public Double TimeStamp { get { return _native.TimeStamp.ToOADate(); } }
		public override string ToString() { return _native.ToString(); }
	}
	
	/// <summary>
	/// Class that is an interface between TORLAFEN API and the application-defined code.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-2007CC71A0F9")]
	public class APIHelper : IAPIHelper
	{
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="TORLAFENClient">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IOECClient, TORLAFEN.API.TORLAFENClient> clientConverter = delegate(TORLAFEN.API.TORLAFENClient TORLAFENClient)
		{
			return new TORLAFENClient(TORLAFENClient);
		};
		/// <summary>
		/// Constructor.
		/// </summary>
		public APIHelper() {}
		/// <summary>
		/// Store the account type to a string.
		/// </summary>
		/// <param name="p_AccountType">Account type.</param>
		/// <returns>String representing the account type.</returns>
		public string GetAccountTypeStrValue(AccountType p_AccountType)
		{
// Enum.ToString gives the member name, or the number as text when the value matches no member. For
// an enum marked [Flags], combined values list their names separated by commas. The other StrValue
// methods below behave the same way.
return p_AccountType.ToString();		}
		/// <summary>
		/// Store the commission type to a string.
		/// </summary>
		/// <param name="p_CommissionType">Commission type.</param>
		/// <returns>String representing the allocation rule type.</returns>
		public string GetCommissionTypeStrValue(CommissionType p_CommissionType)
		{
return p_CommissionType.ToString();		}
		/// <summary>
		/// Store the contract type to a string.
		/// </summary>
		/// <param name="p_ContractType">Contract type.</param>
		/// <returns>String representing the contract type.</returns>
		public string GetContractTypeStrValue(ContractType p_ContractType)
		{
return p_ContractType.ToString();		}
		/// <summary>
		/// Store the contract kind to a string.
		/// </summary>
		/// <param name="p_ContractKind">Contract kind</param>
		/// <returns>String representing the contract kind.</returns>
		public string GetContractKindStrValue(ContractKind p_ContractKind)
		{
return p_ContractKind.ToString();		}
		/// <summary>
		/// Store the compound type to a string.
		/// </summary>
		/// <param name="p_CompoundType">The type of the compound.</param>
		/// <returns>String representing the compound type.</returns>
		public string GetCompoundTypeStrValue(CompoundType p_CompoundType)
		{
return p_CompoundType.ToString();		}
		/// <summary>
		/// Store the option expiration type to a string.
		/// </summary>
		/// <param name="p_ExpirationType">Option expiration type.</param>
		/// <returns>String representing the options of ExpirationType.</returns>
		public string GetExpirationTypeStrValue(ExpirationType p_ExpirationType)
		{
return p_ExpirationType.ToString();		}
		/// <summary>
		/// Store the price fields to a string.
		/// </summary>
		/// <param name="p_PriceFields">Set of price fields.</param>
		/// <returns>String representing the PriceFields options.</returns>
		public string GetPriceFieldsStrValue(PriceFields p_PriceFields)
		{
// PriceFields is described as a set of fields. A combination may therefore print as several names
// or as a number, depending on whether PriceFields is marked [Flags].
return p_PriceFields.ToString();		}
		/// <summary>
		/// Store order side to a string.
		/// </summary>
		/// <param name="p_OrderSide">Order side.</param>
		/// <returns>String representing the order side.</returns>
		public string GetOrderSideStrValue(OrderSide p_OrderSide)
		{
return p_OrderSide.ToString();		}
		/// <summary>
		/// Store CustomCompoundError to string.
		/// </summary>
		/// <param name="p_CustomCompoundError">CustomCompoundError value.</param>
		/// <returns>String representing the CustomCompoundError value.</returns>
		public string GetCustomCompoundErrorStrValue(CustomCompoundError p_CustomCompoundError)
		{
return p_CustomCompoundError.ToString();		}
		/// <summary>
		/// Store CustomCompoundOrderType to string.
		/// </summary>
		/// <param name="p_CustomCompoundOrderType">CustomCompoundOrderType value.</param>
		/// <returns>String representing the CustomCompoundOrderType value.</returns>
		public string GetCustomCompoundOrderTypeStrValue(CustomCompoundOrderType p_CustomCompoundOrderType)
		{
return p_CustomCompoundOrderType.ToString();		}
		/// <summary>
		/// Store TradingSession to string.
		/// </summary>
		/// <param name="p_TradingSession">TradingSession value.</param>
		/// <returns>String representing the TradingSession value.</returns>
		public string GetTradingSessionStrValue(TradingSession p_TradingSession)
		{
return p_TradingSession.ToString();		}
		/// <summary>
		/// Store AllocationRule to string.
		/// </summary>
		/// <param name="p_AllocationRule">AllocationRule value.</param>
		/// <returns>String representing the AllocationRule value.</returns>
		public string GetAllocationRuleStrValue(AllocationRule p_AllocationRule)
		{
return p_AllocationRule.ToString();		}
		/// <summary>
		/// Store OrderState value into string.
		/// </summary>
		/// <param name="p_OrderState">OrderState value</param>
		/// <returns>String representing the OrderState value.</returns>
		public string GetOrderStateStrValue(OrderState p_OrderState)
		{
return p_OrderState.ToString();		}
		/// <summary>
		/// Store OrderType value into string.
		/// </summary>
		/// <param name="p_OrderType">OrderType value.</param>
		/// <returns>String representing the OrderType value.</returns>
		public string GetOrderTypeStrValue(OrderType p_OrderType)
		{
return p_OrderType.ToString();		}
		/// <summary>
		/// Store OrderFlags value into string.
		/// </summary>
		/// <param name="p_OrderFlags">OrderFlags value.</param>
		/// <returns>String representing the OrderFlags value.</returns>
		public string GetOrderFlagsStrValue(OrderFlags p_OrderFlags)
		{
// OrderFlags may hold combined values. See GetAccountTypeStrValue for how Enum.ToString renders
// them.
return p_OrderFlags.ToString();		}
		/// <summary>
		/// Store FillType value into string.
		/// </summary>
		/// <param name="p_FillType">FillType value.</param>
		/// <returns>String representing the FillType value.</returns>
		public string GetFillTypeStrValue(FillType p_FillType)
		{
return p_FillType.ToString();		}
		/// <summary>
		/// Store ExecInst value into string.
		/// </summary>
		/// <param name="p_ExecInst">ExecInst value.</param>
		/// <returns>String representing the ExecInst value.</returns>
		public string GetExecInstStrValue(ExecInst p_ExecInst)
		{
return p_ExecInst.ToString();		}
		/// <summary>
		/// Store CommandType value into string.
		/// </summary>
		/// <param name="p_CommandType">CommandType value.</param>
		/// <returns>String representing the CommandType value.</returns>
		public string GetCommandTypeStrValue(CommandType p_CommandType)
		{
return p_CommandType.ToString();		}
		/// <summary>
		/// Store CommandState value into string.
		/// </summary>
		/// <param name="p_CommandState">CommandState value.</param>
		/// <returns>String representing the CommandState value.</returns>
		public string GetCommandStateStrValue(CommandState p_CommandState)
		{
return p_CommandState.ToString();		}
		/// <summary>
		/// Store SubscriptionType value into string.
		/// </summary>
		/// <param name="p_SubscriptionType">SubscriptionType value.</param>
		/// <returns>String representing the SubscriptionType value.</returns>
		public string GetSubscriptionTypeStrValue(SubscriptionType p_SubscriptionType)
		{
return p_SubscriptionType.ToString();		}
		/// <summary>
		/// Store FailReason value into string.
		/// </summary>
		/// <param name="p_FailReason">FailReason value.</param>
		/// <returns>String representing the FailReason value.</returns>
		public string GetFailReasonStrValue(FailReason p_FailReason)
		{
return p_FailReason.ToString();		}
		/// <summary>
		/// Store managed order trigger type value to string.
		/// </summary>
		/// <param name="p_TriggerType">Trigger type to represent as .</param>
		/// <returns>String representing the managed order trigger type.</returns>
		public string GetTriggerTypeStrValue(TriggerType p_TriggerType)
		{
return p_TriggerType.ToString();		}
		/// <summary>
		/// Store managed order type value to string.
		/// </summary>
		/// <param name="p_OrderParts">Order part to represent as .</param>
		/// <returns>String representing the managed order part.</returns>
		public string GetOrderPartsStrValue(OrderParts p_OrderParts)
		{
return p_OrderParts.ToString();		}
		/// <summary>
		/// Store symbol lookup criteria option value to string.
		/// </summary>
		/// <param name="p_SymbolLookupCriteriaOptionType">Option value to represent as string.</param>
		/// <returns>String representing the symbol lookup criteria option.</returns>
		public string GetSymbolLookupCriteriaOptionTypeStrValue(SymbolLookupCriteriaOptionType p_SymbolLookupCriteriaOptionType)
		{
return p_SymbolLookupCriteriaOptionType.ToString();		}
		/// <summary>
		/// Store symbol lookup operator value to string.
		/// </summary>
		/// <param name="p_SymbolLookupOperator">Operator to represent as string.</param>
		/// <returns>String representing the symbol lookup operator.</returns>
		public string GetSymbolLookupOperatorStrValue(SymbolLookupOperator p_SymbolLookupOperator)
		{
return p_SymbolLookupOperator.ToString();		}
		/// <summary>
		/// Store symbol lookup operator value to string.
		/// </summary>
		/// <param name="p_SymbolLookupMode">Operator to represent as string.</param>
		/// <returns>String representing the symbol lookup mode.</returns>
		public string GetSymbolLookupModeStrValue(SymbolLookupMode p_SymbolLookupMode)
		{
return p_SymbolLookupMode.ToString();		}
		/// <summary>
		/// Returns base name by symbol.
		/// </summary>
		/// <param name="Symbol">Symbol.</param>
		/// <returns>Base name.</returns>
		public string GetBaseNameBySymbol(string Symbol)
		{
// Symbol goes through Converter.CheckNull before the native lookup, as strings do in Strings.
return TORLAFEN.API.BaseContract.GetBaseNameBySymbol(Converter.CheckNull(Symbol));		}
		/// <summary>
		/// Returns the exact size of a contract.
		/// </summary>
		/// <param name="contract">Contract for which to calculate size.</param>
		/// <param name="account">Account object that stores contract multipliers.</param>
		/// <returns>Contract size.</returns>
		public double GetContractSize(IContract contract, IAccount account)
		{
// Requires this assembly's Contract and Account classes. Other implementations throw
// InvalidCastException, and null throws NullReferenceException.
return TORLAFEN.API.Position.GetContractSize(((Contract)contract)._native, ((Account)account)._native);		}
		/// <summary>
		/// Returns the exact size of a contract.
		/// </summary>
		/// <param name="contract">Contract for which to calculate size.</param>
		/// <param name="allocationBlock">Allocation block object where contract multiplier is stored.</param>
		/// <returns>Contract size.</returns>
		public double GetContractSize(IContract contract, IAllocationBlock allocationBlock)
		{
// GetContractSize is overloaded by argument type, and COM exports one of the two under a decorated
// name such as GetContractSize_2, which script callers must use. The cast rules match the Account
// overload, applied to AllocationBlock.
return TORLAFEN.API.Position.GetContractSize(((Contract)contract)._native, ((AllocationBlock)allocationBlock)._native);		}
		/// <summary>
		/// Returns number of prices required by the specified order type.
		/// </summary>
		/// <param name="ordertype">Order type</param>
		/// <returns>Number of prices</returns>
		public Int32 GetPriceCount(OrderType ordertype)
		{
// Returns how many prices the type takes, 1 or 2, as described for IOrderDraft.GetPriceCount.
return TORLAFEN.API.OrderDraft.GetPriceCount(ordertype);		}
		/// <summary>
		/// Casts order draft object to a string.
		/// </summary>
		/// <param name="d">Order draft</param>
		/// <returns>String</returns>
		public string CastToString(INewOrderDraft d)
		{
// d must be this assembly's NewOrderDraft, or the cast throws InvalidCastException. The text comes
// from a cast on the native draft, not from ToString.
return (string)((NewOrderDraft)d)._native;		}
		/// <summary>
		/// Creates an instance of the TORLAFENClient class. TORLAFENClient is a class that represents integration with TORLAFEN server 'nucleus'. Logon process is also implemented by this class.
		/// </summary>
		/// <param name="searchRemoteAtFirst">searchRemoteAtFirst - Indicates which CommLib dll will be loaded first. true - will attempt to load from the 'linking from remote' folder. false - will attempt to load from the application folder.</param>
		/// <returns>Instance of the TORLAFENClient class.</returns>
		public IOECClient CreateInstance(bool searchRemoteAtFirst)
		{
// The native result is wrapped into a TORLAFENClient through clientConverter. searchRemoteAtFirst
// decides which folder the CommLib library is loaded from first.
return Converter.Intf(TORLAFEN.API.TORLAFENClient.CreateInstance(searchRemoteAtFirst), clientConverter);		}
		/// <summary>
		/// Returns string representation of the enumerator Tenor.
		/// </summary>
		/// <param name="p_Tenor">Tenor enumerator.</param>
		/// <returns>String representation of the enumerator.</returns>
		public string GetTenorStrValue(Tenor p_Tenor)
		{
return p_Tenor.ToString();		}
		/// <summary>
		/// Starts TORLAFEN API logging with the default parameter values.
		/// </summary>
		public void StartLog()
		{
			// Uses default settings. StartLog(string) reads them from an XML file instead.
			TORLAFEN.Log.Start();		}
		/// <summary>
		/// Starts TORLAFEN API logging with the specific parameter values from a configuration .XML file.
		/// </summary>
		/// <param name="path">Path to a configuration .XML file</param>
		public void StartLog(string path)
		{
			// A null path goes through Converter.CheckNull first. This overload shares the
			// StartLog name, so COM sees it under a decorated name such as StartLog_2.
			TORLAFEN.Log.Start(Converter.CheckNull(path));		}
		/// <summary>
		/// Stops TORLAFEN API logging.
		/// </summary>
		public void StopLog()
		{
			TORLAFEN.Log.Stop();		}
		/// <summary>
		/// Returns string representation of the RiskLimitsType enumeration.
		/// </summary>
		/// <param name="p_RiskLimitsType">RiskLimitsType enumeration object.</param>
		/// <returns>String representation of the enumeration object.</returns>
		public string GetRiskLimitsTypeStrValue(RiskLimitsType p_RiskLimitsType)
		{
return p_RiskLimitsType.ToString();		}
	}
	
	/// <summary>
	/// TORLAFEN API logging configuration.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-20078B204AAB")]
	public class LoggingConfiguration : ILoggingConfiguration
	{
		/// <summary>
		/// Copy of a native object.
		/// </summary>
		internal TORLAFEN.API.LoggingConfiguration _native = new TORLAFEN.API.LoggingConfiguration();
		/// <summary>
		/// _native already starts as a fresh native configuration, so the wrapper is usable without
		/// init.
		/// </summary>
		public LoggingConfiguration() {}
		public LoggingConfiguration(TORLAFEN.API.LoggingConfiguration init) { _native = init; }
		/// <summary>
		/// Logging verbosity level.
		/// </summary>
		public LogLevel Level
		{
			get { return _native.Level; }
			set { _native.Level = value; }
		}
		/// <summary>
		/// Data feed logging upper interval in days. Data feed logging writes its entries into separate files, so there might be X days of data if capacity is enough. X is the value of this property.
		/// </summary>
		public Double DataFeedLoggingInterval
		{
			// Exposed to COM in days as a double: 0.5 means 12 hours and 1.5 means 36 hours.
			// TimeSpan.FromDays throws OverflowException for values beyond TimeSpan's range and
			// ArgumentException for NaN.
			get { return _native.DataFeedLoggingInterval.TotalDays; }
			set { _native.DataFeedLoggingInterval = TimeSpan.FromDays(value); }
		}
		/// <summary>
		/// Total log file size in bytes is defined by the capacity parameter. On every write operation oldest file will be deleted until current capacity will be less than defined capacity. This value has no effect on the deletion of the data feed log files.
		/// </summary>
		public Int32 DataFeedLogIndexNumber
		{
			get { return _native.DataFeedLogIndexNumber; }
			set { _native.DataFeedLogIndexNumber = value; }
		}
		public override string ToString() { return _native.ToString(); }
	};
	
	/// <summary>
	/// Margin calculator request class.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-200791DE19B3")]
	public class MarginCalculatorRequest : IMarginCalculatorRequest
	{
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="Account">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> accountConverter = delegate(TORLAFEN.API.Account Account)
		{
			return new Account(Account);
		};
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="HypoPositionList">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IHypoPositionList, TORLAFEN.API.MarginCalculator.HypoPositionList> positionListConverter = delegate(TORLAFEN.API.MarginCalculator.HypoPositionList HypoPositionList)
		{
			return new HypoPositionList(HypoPositionList);
		};
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="HypoOrderList">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IHypoOrderList, TORLAFEN.API.MarginCalculator.HypoOrderList> orderListConverter = delegate(TORLAFEN.API.MarginCalculator.HypoOrderList HypoOrderList)
		{
			return new HypoOrderList(HypoOrderList);
		};
		/// <summary>
		/// Copy of a native object.
		/// </summary>
		internal TORLAFEN.API.MarginCalculator.MarginCalculatorRequest _native = new TORLAFEN.API.MarginCalculator.MarginCalculatorRequest();
		public MarginCalculatorRequest() {}
		public MarginCalculatorRequest(TORLAFEN.API.MarginCalculator.MarginCalculatorRequest init) { _native = init; }
		/// <summary>
		/// Margin Calculator Request Account.
		/// </summary>
		public IAccount Account
		{
			get { return Converter.Intf(_native.Account, accountConverter); }
			set
			{
				// null clears the native account. Any other value must be this assembly's Account
				// class, or the cast throws InvalidCastException.
				if (value != null) _native.Account = ((Account)value)._native;
				else _native.Account = null;
			}
		}
		/// <summary>
		/// Margin Calculator Request identifier.
		/// </summary>
		public Int32 RequestID { get { return _native.RequestID; } }
		/// <summary>
		/// Margin Calculator Request hypothetical positions.
		/// </summary>
		public IHypoPositionList Positions { get { return Converter.Intf(_native.Positions, positionListConverter); } }
		/// <summary>
		/// Margin Calculator Request hypothetical orders.
		/// </summary>
		public IHypoOrderList Orders { get { return Converter.Intf(_native.Orders, orderListConverter); } }
		/// <summary>
		/// Performs the object check to ensure integrity of the native object, because the object behind the wrapper object is a non-managed C++ object, on which e.g. delete was called.
		/// </summary>
		public void Check()
		{
			_native.Check();		}
		public override string ToString() { return _native.ToString(); }
	};
	
	/// <summary>
	/// Margin calculator hypothetical position class.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[Guid("1037F1D5-1E68-3D4F-B823-20078B9BC83F")]
	public class HypoPosition : IHypoPosition
	{
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="Contract">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> contractConverter = delegate(TORLAFEN.API.Contract Contract)
		{
			return new Contract(Contract);
		};
		/// <summary>
		/// Copy of a native object.
		/// </summary>
		internal TORLAFEN.API.MarginCalculator.HypoPosition _native = new TORLAFEN.API.MarginCalculator.HypoPosition();
		public HypoPosition() {}
		public HypoPosition(TORLAFEN.API.MarginCalculator.HypoPosition init) { _native = init; }
		/// <summary>
		/// Gets or sets a Contract contained in a hypothetical position.
		/// </summary>
		public IContract Contract
		{
			get { return Converter.Intf(_native.Contract, contractConverter); }
			set
			{
				// Same rule as MarginCalculatorRequest.Account: null clears the contract, and any
				// other value must be the Contract class.
				if (value != null) _native.Contract = ((Contract)value)._native;
				else _native.Contract = null;
			}
		}
		/// <summary>
		/// Gets or sets a minimal hypothetical net position contained in a hypothetical position.
		/// </summary>
		public Int32 MinHypoNet
		{
			// The value is written straight to the native object. This wrapper does not compare it
			// with MaxHypoNet.
			get { return _native.MinHypoNet; }
			set { _native.MinHypoNet = value; }
		}
		/// <summary>
		/// Gets or sets a maximum hypothetical net position contained in a hypothetical position.
		/// </summary>
		public Int32 MaxHypoNet
		{
			get { return _native.MaxHypoNet; }
			set { _native.MaxHypoNet = value; }
		}
		public override string ToString() { return _native.ToString(); }
	};
	
	/// <summary>
	/// Margin calculator hypothetical position list class.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-2007A450C4E5")]
	public class HypoPositionList : IHypoPositionList
	{
		/// <summary>
		/// Copy of a native object.
		/// </summary>
		internal TORLAFEN.API.MarginCalculator.HypoPositionList _native = new TORLAFEN.API.MarginCalculator.HypoPositionList();
		public HypoPositionList() {}
		public HypoPositionList(TORLAFEN.API.MarginCalculator.HypoPositionList init) { _native = init; }
		/// <summary>
		/// Gets a quantity of items contained in the hypothetical position list.
		/// </summary>
		public Int32 Count { get { return _native.Count; } }
		/// <summary>
		/// Adds a hypothetical position to the hypothetical position list class.
		/// </summary>
		/// <param name="hypoPos">A hypothetical position.</param>
		public void Add(IHypoPosition hypoPos)
		{
			// hypoPos must be this assembly's HypoPosition. The native object behind it is what
			// gets added, not the wrapper.
			_native.Add(((HypoPosition)hypoPos)._native);		}
		public override string ToString() { return _native.ToString(); }
	};
	
	/// <summary>
	/// Margin calculator hypothetical order class.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-20070EA314B8")]
	public class HypoOrder : IHypoOrder
	{
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="Contract">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> contractConverter = delegate(TORLAFEN.API.Contract Contract)
		{
			return new Contract(Contract);
		};
		/// <summary>
		/// Copy of a native object.
		/// </summary>
		internal TORLAFEN.API.MarginCalculator.HypoOrder _native = new TORLAFEN.API.MarginCalculator.HypoOrder();
		public HypoOrder() {}
		public HypoOrder(TORLAFEN.API.MarginCalculator.HypoOrder init) { _native = init; }
		/// <summary>
		/// Gets or sets a Contract contained in an order.
		/// </summary>
		public IContract Contract
		{
			get { return Converter.Intf(_native.Contract, contractConverter); }
			set
			{
				// Same null and cast rules as HypoPosition.Contract.
				if (value != null) _native.Contract = ((Contract)value)._native;
				else _native.Contract = null;
			}
		}
		/// <summary>
		/// Gets or sets an OrderSide contained in an order.
		/// </summary>
		public OrderSide Side
		{
			get { return _native.Side; }
			set { _native.Side = value; }
		}
		/// <summary>
		/// Gets or sets a quantity contained in an order.
		/// </summary>
		public Int32 Qty
		{
			// Qty passes through unchecked, so zero or negative values reach the native order as
			// they are.
			get { return _native.Qty; }
			set { _native.Qty = value; }
		}
		public override string ToString() { return _native.ToString(); }
	};
	
	/// <summary>
	/// Margin calculator hypothetical order list class.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-2007E388C3A0")]
	public class HypoOrderList : IHypoOrderList
	{
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="HypoOrder">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IHypoOrder, TORLAFEN.API.MarginCalculator.HypoOrder> orderConverter = delegate(TORLAFEN.API.MarginCalculator.HypoOrder HypoOrder)
		{
			return new HypoOrder(HypoOrder);
		};
		/// <summary>
		/// Copy of a native object.
		/// </summary>
		internal TORLAFEN.API.MarginCalculator.HypoOrderList _native = new TORLAFEN.API.MarginCalculator.HypoOrderList();
		public HypoOrderList() {}
		public HypoOrderList(TORLAFEN.API.MarginCalculator.HypoOrderList init) { _native = init; }
		/// <summary>
		/// Gets a quantity of items contained in the hypothetical order list.
		/// </summary>
		public Int32 Count { get { return _native.Count; } }
		/// <summary>
		/// Adds a hypothetical order to the hypothetical order list class.
		/// </summary>
		/// <param name="item">A hypothetical order.</param>
		public void Add(IHypoOrder item)
		{
			// item must be a HypoOrder from this assembly. Its native object is what gets added to
			// the list.
			_native.Add(((HypoOrder)item)._native);		}
		public override string ToString() { return _native.ToString(); }
	
		/// <summary>
		/// Gets an item in a list.
		/// </summary>
		/// <param name="index">Index of an element in a list.</param>
		/// <returns>A value in a list.</returns>
		public IHypoOrder Item(Int32 index)
		{
			// Reads the native list by index and wraps the result in a HypoOrder through
			// orderConverter.
			return Converter.Intf(_native[index], orderConverter);
		}
	};
	
	/// <summary>
	/// Margin calculator response class.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-20071805D601")]
	public class MarginCalculatorResponse : IMarginCalculatorResponse
	{
		/// <summary>
		/// Copy of a native object.
		/// </summary>
		internal TORLAFEN.API.MarginCalculator.MarginCalculatorResponse _native;
		/// <summary>
		/// The parameterless constructor is protected. Outside a subclass, a response can only be
		/// built from a native one.
		/// </summary>
		protected MarginCalculatorResponse() {}
		public MarginCalculatorResponse(TORLAFEN.API.MarginCalculator.MarginCalculatorResponse init) { _native = init; }
		/// <summary>
		/// Unique identifier of a response
		/// </summary>
		public Int32 RequestID { get { return _native.RequestID; } }
		/// <summary>
		/// Gets initial margin requirements value in US dollars.
		/// </summary>
		public Double InitialMarginRequirements { get { return _native.InitialMarginRequirements; } }
		/// <summary>
		/// Gets maintenance margin requirements value in US dollars.
		/// </summary>
		public Double MaintenanceMarginRequirements { get { return _native.MaintenanceMarginRequirements; } }
		/// <summary>
		/// Gets net option value in US dollars.
		/// </summary>
		public Double NetOptionValue { get { return _native.NetOptionValue; } }
		/// <summary>
		/// Gets pre-trade cash requirements in US dollars.
		/// </summary>
		public Double PreTradeCashRequirements { get { return _native.PreTradeCashRequirements; } }
		/// <summary>
		/// Gets pre-trade value at risk in US dollars.
		/// </summary>
		public Double RiskValue { get { return _native.RiskValue; } }
		public override string ToString() { return _native.ToString(); }
	};
	
	/// <summary>
	/// ABAggregatedPosition
	/// </summary>
	public class _EnumVariantABAggregatedPositionIDList : _EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		public _EnumVariantABAggregatedPositionIDList(System.Collections.IEnumerator enumerator) : base(enumerator) {}
		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			// Casts each enumerated item to the native ABAggregatedPosition and wraps it. _NewEnum
			// feeds this enumerator the Values, not the contract keys.
			return Fetch(celt, rgvar, pceltFetched, item => new ABAggregatedPosition((TORLAFEN.API.ABAggregatedPosition)item));
		}
	}

	/// <summary>
	/// ABAggregatedPosition Key List.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-200790BD5A3E")]
	public class ABAggregatedPositionIDList : IABAggregatedPositionIDList
	{
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="ABAggregatedPosition">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IABAggregatedPosition, TORLAFEN.API.ABAggregatedPosition> firstConverter = delegate(TORLAFEN.API.ABAggregatedPosition ABAggregatedPosition)
		{
			return new ABAggregatedPosition(ABAggregatedPosition);
		};
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="ABAggregatedPosition">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IABAggregatedPosition, TORLAFEN.API.ABAggregatedPosition> lastConverter = delegate(TORLAFEN.API.ABAggregatedPosition ABAggregatedPosition)
		{
			return new ABAggregatedPosition(ABAggregatedPosition);
		};
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="ABAggregatedPosition">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IABAggregatedPosition, TORLAFEN.API.ABAggregatedPosition> byIndexConverter = delegate(TORLAFEN.API.ABAggregatedPosition ABAggregatedPosition)
		{
			return new ABAggregatedPosition(ABAggregatedPosition);
		};
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="ABAggregatedPosition">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IABAggregatedPosition, TORLAFEN.API.ABAggregatedPosition> itemConverter = delegate(TORLAFEN.API.ABAggregatedPosition ABAggregatedPosition)
		{
			return new ABAggregatedPosition(ABAggregatedPosition);
		};
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="Contract">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> keyConverter = delegate(TORLAFEN.API.Contract Contract)
		{
			return new Contract(Contract);
		};
		/// <summary>
		/// Type converter.
		/// </summary>
		/// <param name="ABAggregatedPosition">Native C++ object.</param>
		/// <returns>C# wrapper class.</returns>
		static Converter.ConvertDelegate<IABAggregatedPosition, TORLAFEN.API.ABAggregatedPosition> itemByIndexConverter = delegate(TORLAFEN.API.ABAggregatedPosition ABAggregatedPosition)
		{
			return new ABAggregatedPosition(ABAggregatedPosition);
		};
		/// <summary>
		/// Copy of a native object.
		/// </summary>
		internal TORLAFEN.API.ABAggregatedPositionIDList _native = new TORLAFEN.API.ABAggregatedPositionIDList();
		/// <summary>
		/// The default native list keeps the wrapper usable before any init is supplied.
		/// </summary>
		public ABAggregatedPositionIDList() {}
		public ABAggregatedPositionIDList(TORLAFEN.API.ABAggregatedPositionIDList init) { _native = init; }
		/// <summary>
		/// Number of items in the list.
		/// </summary>
		public Int32 Count { get { return _native.Count; } }
		/// <summary>
		/// Collection enumerater.
		/// </summary>
		[DispId(-4)]
		public object _NewEnum { get { return new _EnumVariantABAggregatedPositionIDList(_native.Values.GetEnumerator()); } }
		/// <summary>
		/// Walks Values, so For Each yields positions rather than the contract keys. Each pass
		/// creates new wrappers.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			foreach (TORLAFEN.API.ABAggregatedPosition item in _native.Values)
				yield return new ABAggregatedPosition(item);
		}
		/// <summary>
		/// First element of the list.
		/// </summary>
		public IABAggregatedPosition First
		{
			// First and Last come from the native list's own First and Last, not from index
			// arithmetic.
			get { return Converter.Intf(_native.First, firstConverter); }
		}
		/// <summary>
		/// Last element of the list.
		/// </summary>
		public IABAggregatedPosition Last
		{
			get { return Converter.Intf(_native.Last, lastConverter); }
		}
		/// <summary>
		/// Check if list contains key.
		/// </summary>
		/// <param name="key">Key to check.</param>
		/// <returns>True - list contains the given key. False - otherwise.</returns>
		public bool ContainsKey(IContract key)
		{
// key must be this assembly's Contract. The lookup uses its native object, and a null key throws
// NullReferenceException.
return _native.ContainsKey(((Contract)key)._native);		}
		/// <summary>
		/// Element by index.
		/// </summary>
		/// <param name="Index">Index.</param>
		/// <returns>Element with the given index.</returns>
		public IABAggregatedPosition GetByIndex(Int32 Index)
		{
			// GetByIndex and ItemByIndex both call _native.GetByIndex, so they return the same
			// position for the same number.
			return Converter.Intf(_native.GetByIndex(Index), byIndexConverter);
		}
		public override string ToString() { return _native.ToString(); }
		/// <summary>
		/// Gets an item in a list.
		/// </summary>
		/// <param name="key">Key of an element in a list.</param>
		/// <returns>A value in a list.</returns>
		public IABAggregatedPosition Item(IContract key)
		{
			// Indexed by the contract's native object. The same Contract cast rule as ContainsKey
			// applies.
			return Converter.Intf(_native[((Contract)key)._native], itemConverter);
		}
		/// <summary>
		/// Gets a key by index in a list.
		/// </summary>
		/// <param name="indx">Index of an element in a list.</param>
		/// <returns>A key by index.</returns>
		public IContract KeyByIndex(Int32 indx)
		{
			// Reads the Keys collection by position. The value side is read through Values or
			// GetByIndex.
			return Converter.Intf(_native.Keys[indx], keyConverter);
		}
		/// <summary>
		/// Gets an item in a list.
		/// </summary>
		/// <param name="key">Index of an element in a list.</param>
		/// <returns>A value in a list.</returns>
		public IABAggregatedPosition ItemByIndex(Int32 key)
		{
			return Converter.Intf(_native.GetByIndex(key), itemByIndexConverter);
		}
		/// <summary>
		/// Index of an item in the list.
		/// </summary>
		public Int32 IndexOf(IABAggregatedPosition item)
		{
			// Searches Values for the native object behind item, so item must be this assembly's
			// ABAggregatedPosition.
			return _native.Values.IndexOf(((ABAggregatedPosition)item)._native);
		}
	}
}
