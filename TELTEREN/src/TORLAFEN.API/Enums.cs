using System;

namespace TORLAFEN.API
{
    /// <summary>
    /// Parts of an order draft, as flags: GetInvalidParts names the parts that keep a draft from being sent.
    /// </summary>
    [Flags]
    public enum OrderParts
    {
        /// <summary>
        /// Each part is its own bit so parts can be combined; None means nothing is invalid.
        /// </summary>
        None = 0,
        Account = 1,
        Contract = 2,
        Quantity = 4,
        Price = 8,
        Price2 = 16,
        ExtData = 32,
        AllocationBlock = 64
    }

    /// <summary>
    /// Fields of a price, as flags.
    /// </summary>
    [Flags]
    public enum PriceFields
    {
        /// <summary>
        /// Each field is its own bit, so several fields can be combined.
        /// </summary>
        None = 0,
        Last = 1,
        Bid = 2,
        Ask = 4,
        Open = 8,
        High = 16,
        Low = 32,
        Volume = 64,
        Settlement = 128
    }

    /// <summary>
    /// Order type a custom compound is verified for.
    /// </summary>
    public enum CustomCompoundOrderType
    {
        Market,
        Limit,
        Stop,
        StopLimit
    }

    /// <summary>
    /// What is wrong with a custom compound; None for a complete one.
    /// </summary>
    public enum CustomCompoundError
    {
        /// <summary>
        /// Because None comes first, it is the default value.
        /// </summary>
        None,
        NoLegs,
        TooFewLegs,
        InvalidContract,
        InvalidQuantity,
        DuplicateLeg,
        DifferentCurrencies,
        UnsupportedOrderType
    }

    /// <summary>
    /// Verbosity of the client's log.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// The order matters: LoggingConfiguration.Apply compares levels with &gt;=, so each level
        /// includes those before it.
        /// </summary>
        None,
        Error,
        Info,
        Debug
    }
}
