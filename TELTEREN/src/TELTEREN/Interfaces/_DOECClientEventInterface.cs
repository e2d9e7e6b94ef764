/*
 * Lists the callbacks a COM sink implements to hear from the client: contract creation and
 * changes, login and disconnection, order confirmation, state, fills and commands, positions,
 * balances and margins, prices and depth, users and news, subscription data, symbol lookups and
 * allocation blocks. Because this is an IDispatch interface, each call reaches the sink through
 * its DispId. Arguments arrive as COM-visible interfaces, plain values, strings, an Exception or
 * IBar arrays.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    /// <summary>
    /// Source (event) interface of TORLAFENClient: one method per event, each with a fixed DispId.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DOECClientEventInterface
    {
        /// <summary>
        /// A late-bound sink binds each handler by these numbers, so an existing DispId must keep
        /// its meaning; a new event takes the next unused number (42 after
        /// OnPortfolioMarginChanged) rather than shifting the others.
        /// </summary>
        [DispId(1)]
        void OnContractCreated(int RequestID, IContract Contract);

        [DispId(2)]
        void OnBeginEvents();

        [DispId(3)]
        void OnEndEvents();

        /// <summary>
        /// OnError hands the sink a managed Exception object, not an error code or message string.
        /// </summary>
        [DispId(4)]
        void OnError(Exception ex);

        [DispId(5)]
        void OnLoginComplete();

        [DispId(6)]
        void OnLoginFailed(FailReason Reason);

        [DispId(7)]
        void OnDisconnected(bool Unexpected);

        [DispId(8)]
        void OnOrderConfirmed(IOrder Order, int OldOrderID);

        [DispId(9)]
        void OnOrderStateChanged(IOrder Order, OrderState OldOrderState);

        [DispId(10)]
        void OnOrderFilled(IOrder Order, IFill Fill);

        [DispId(11)]
        void OnCommandUpdated(IOrder Order, ICommand Command);

        /// <summary>
        /// Several events share a signature and differ only by DispId: this pair with (IAccount,
        /// IPosition); OnAccountSummaryChanged and OnBalanceChanged with (IAccount, ICurrency);
        /// OnPriceChanged and OnPriceTick; and OnHistoryReceived and OnBarsReceived. A sink can
        /// tell them apart only by which handler is called.
        /// </summary>
        [DispId(12)]
        void OnAvgPositionChanged(IAccount Account, IPosition ContractPosition);

        [DispId(13)]
        void OnDetailedPositionChanged(IAccount Account, IPosition ContractPosition);

        [DispId(14)]
        void OnAccountSummaryChanged(IAccount Account, ICurrency Currency);

        [DispId(15)]
        void OnPriceChanged(IContract Contract, IPrice Price);

        [DispId(16)]
        void OnPriceTick(IContract Contract, IPrice Price);

        [DispId(17)]
        void OnCurrencyPriceChanged(ICurrency Currency, IPrice Price);

        [DispId(18)]
        void OnDOMChanged(IContract Contract);

        [DispId(19)]
        void OnBalanceChanged(IAccount Account, ICurrency Currency);

        [DispId(20)]
        void OnUserStatusChanged(IUser Status);

        [DispId(21)]
        void OnUserMessage(IUser User, string Message);

        [DispId(22)]
        void OnNewsMessage(string Channel, string Message);

        [DispId(23)]
        void OnTicksReceived(ISubscription Subscription, ITicks Ticks);

        [DispId(24)]
        void OnHistoryReceived(ISubscription Subscription, IBar[] Bars);

        [DispId(25)]
        void OnBarsReceived(ISubscription Subscription, IBar[] Bars);

        [DispId(26)]
        void OnHistogramReceived(ISubscription Subscription, IHistogram Hist);

        /// <summary>
        /// These three events and OnOsmAlgoListUpdated take no arguments, so the handler learns
        /// only that the change happened. OnOsmAlgoListLoaded, by contrast, delivers the list
        /// itself.
        /// </summary>
        [DispId(27)]
        void OnRelationsChanged();

        [DispId(28)]
        void OnPitGroupsChanged();

        [DispId(29)]
        void OnTradersChanged();

        [DispId(30)]
        void OnContractsChanged(IBaseContract bc);

        [DispId(31)]
        void OnOsmAlgoListUpdated();

        [DispId(32)]
        void OnOsmAlgoListLoaded(IIAlgoList algoList);

        [DispId(33)]
        void OnSymbolLookupReceived(ISymbolLookupCriteria SymbolLookup, IContractList Contracts);

        [DispId(34)]
        void OnQuoteDetailsChanged(IContract Contract);

        [DispId(35)]
        void OnIndexComponentsReceived(IContract Contract);

        [DispId(36)]
        void OnCompoundPositionGroupChanged(ICompoundPositionGroup CompoundPositionGroup, ICompoundLegPosition CompoundLegPosition);

        [DispId(37)]
        void OnContractChanged(IContract contract);

        [DispId(38)]
        void OnDealQuoteUpdated(IDealQuote dealQuote);

        [DispId(39)]
        void OnAllocationBlocksChanged(IAllocationBlockList allocationBlocks);

        [DispId(40)]
        void OnMarginCalculationCompleted(IMarginCalculatorResponse response);

        [DispId(41)]
        void OnPortfolioMarginChanged(IAccount account);
    }
}
