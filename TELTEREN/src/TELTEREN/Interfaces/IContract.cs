using System;
using TORLAFEN.API;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    /// <summary>
    /// An object containing data about a contract, including symbol information, expiration date, derivatives, etc.
    /// </summary>
    [ComVisible(true)]
    public interface IContract
    {

        #region Public Properties

        // Option specific
        /// <summary>
        /// For options contracts, this is the strike price of the contract.
        /// </summary>
        float Strike { get; }

        /// <summary>
        /// For options contracts, this is set to true if the contract is a put. Otherwise it . If this is not an option contract, IsPut has no meaning.
        /// </summary>
        bool Put { get; }

        // Common Data
        /// <summary>
        /// Of varying use. In futures contracts this acts as an extension on the symbol of the contract, i.e. the base contract symbol for Eurodollars is GE, but U6 is appended to this to denote the actual contract symbol of GEU6.
        /// </summary>
        string Suffix { get; }

        /// <summary>
        /// Used for calculations involving the Contract object, such as creating orders or getting a price.
        /// </summary>
        int ID { get; }

        /// <summary>
        /// A string describing the full symbol of this contract. This would be what someone doing fundamental research on this contract would recognize as a symbol. This is an easy way to set the contract to an appropriate quote for the trader.
        /// </summary>
        string Symbol { get; }
        
        /// <summary>
        /// A string describing the base symbol of this contract. This might not be too useful for stocks, and it would be the same as the full symbol, but in a trading environment this is more than enough information for a trader to make his decision.
        /// </summary>
        string BaseSymbol { get; }

        /// <summary>
        /// A reference to the BaseContract object for this contract.
        /// </summary>
        IBaseContract BaseContract { get; }
        
        /// <summary>
        /// The name of the base contract of this contract. This name would be the name that the traders usually recognize and that identify it on announcements made by the exchanges.
        /// </summary>
        string Name { get; }
        
        /// <summary>
        /// The currency the contract is traded in.
        /// </summary>
        ICurrency Currency { get; }
        
        /// <summary>
        /// The string representation of the exchange where the contract is traded.
        /// </summary>
        IExchange Exchange { get; }
        
        /// <summary>
        /// The smallest amount the contract can move by.
        /// </summary>
        double TickSize { get; }

        double ContractSize { get; }

        int PriceFormat { get; }
        
        int PriceMultiplier { get; }
        
        // Time/Expiration Data
        /// <summary>
        /// The UTC expiration date of the contract.
        /// </summary>
        double ExpirationDate { get; }

        /// <summary>
        /// Separate from Month below, which holds the delivery month.
        /// </summary>
        int ExpirationMonth { get; }

        /// <summary>
        /// The delivery month of the contract.
        /// </summary>
        int Month { get; }

        char MonthChar { get; }

        /// <summary>
        /// The delivery year of the contract.
        /// </summary>
        int Year { get; }

        string MonthYear { get; }

        IContractGroup ContractGroup { get; }

        /// <summary>
        /// Keyed by CommissionType; see ICommissionList.
        /// </summary>
        ICommissionList Commissions { get; }

        ContractType Type { get; }

        bool IsSpread { get; }

        double StartTime { get; }
        
        double StopTime { get; }

        IPrice CurrentPrice { get; }

        IDOM DOM { get; }

        IContract ElectronicContract { get; }
        IContract PitContract { get; }

        IContract PositionContract { get; }

        IContractList Options { get; }
        IContract ParentContract { get; }

        bool IsCompound { get; }
        bool IsOption { get; }
        bool IsFuture { get; }

        bool IsMarginal { get; }
        bool HasOptionLegs { get; }
        bool HasOnlyFutureLegs { get; }
        CompoundType CompoundType { get; }

        string PositionSymbol { get; }
        bool Pit { get; }
        
        IContractSortKey Key { get; }
        IHistogram Histogram { get; }
        ExpirationType ExpirationType { get; }

        bool HasOptions { get; }
        bool IsEquityAsset { get; }
        /// <summary>
        /// Related requests are IOECClient.RequestQuoteDetails and RequestIndexComponents, both of
        /// which take a contract.
        /// </summary>
        IQuoteDetails QuoteDetails { get; }
        IContractList IndexComponents { get; }
            
        /// <summary>
        /// ToString, PriceToString and StringToPrice are declared here so COM clients can call
        /// them, since object members are not part of an exported interface.
        /// </summary>
        string ToString();
        String PriceToString(Double Price);
        Double StringToPrice(String Price);

        /// <summary>
        /// IContract does not inherit IComparable; CompareTo is listed directly so COM clients can
        /// order contracts.
        /// </summary>
        int CompareTo(IContract other);
        
        bool HasExpiration { get; }
        bool IsForex { get; }
        double ExpirationTime { get; }

        /// <summary>
        /// The month time to expiration (i.e., 1 is front-month, 2 is back-month, etc.).
        /// </summary>
        Tenor Tenor { get; }
        bool IsFrontMonth { get; }
        ILegList Legs { get; }

        //Margin Related:
        double GetInitialMargin(IAccount account);
        /// <summary>
        /// Both margin getters take an account, so one contract can return different margins for
        /// different accounts.
        /// </summary>
        double GetMaintenanceMargin(IAccount account);

        /// <summary>
        /// True for continuous futures contracts that represent a continuous time series of futures (for charting, etc.).
        /// </summary>
        bool IsContinuous { get; }

        #endregion Public Properties

    }
}
