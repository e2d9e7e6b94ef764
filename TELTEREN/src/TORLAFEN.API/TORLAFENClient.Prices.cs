/*
 * Manages price subscriptions. Quote and depth-of-market interest is kept as sets of contract IDs,
 * while ticks, bars, history, histograms and deal quotes each become a Subscription with its own
 * request ID. Every request goes out through Send as a PriceRequest, and Start registers the
 * Subscription before sending so the server's answer, routed by SubscriptionID in ProcessPrice,
 * can find it. ProcessPrice updates contract prices and depth directly and hands bar packets to
 * ApplyBars, which buffers history until its closing packet; MarkLoaded then drops one-shot loads.
 * After an automatic reconnect, Resubscribe replays both sets and the updatable subscriptions.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
    public partial class TORLAFENClient
    {
        /// <summary>
        /// Contract IDs with a live quote subscription, read back by Resubscribe. Because it is a
        /// set, subscribing twice keeps one entry and a single Unsubscribe removes it. It is locked
        /// on itself because callers and Resubscribe may run on different threads.
        /// </summary>
        readonly HashSet<int> quoteSubscriptions = new HashSet<int>();
        /// <summary>
        /// The same for depth of market, kept apart so quote and DOM interest in one contract are
        /// undone separately.
        /// </summary>
        readonly HashSet<int> domSubscriptions = new HashSet<int>();

        #region Quotes and depth of market
        /// <summary>
        /// Prices of the contract: Contract.CurrentPrice, OnPriceChanged, and OnPriceTick for each trade.
        /// </summary>
        public void Subscribe(Contract contract)
        {
            SubscribeContract(quoteSubscriptions, SubscriptionType.Quote, contract, true);
        }

        public void Unsubscribe(Contract contract)
        {
            SubscribeContract(quoteSubscriptions, SubscriptionType.Quote, contract, false);
        }

        /// <summary>
        /// Depth of market of the contract: Contract.DOM and OnDOMChanged.
        /// </summary>
        public void SubscribeDOM(Contract contract)
        {
            SubscribeContract(domSubscriptions, SubscriptionType.DOM, contract, true);
        }

        public void UnsubscribeDOM(Contract contract)
        {
            SubscribeContract(domSubscriptions, SubscriptionType.DOM, contract, false);
        }

        /// <summary>
        /// Records the change locally before sending, whatever Send returns, so the set holds the
        /// requested state even when no request could go out, and Resubscribe replays it. Quote and
        /// DOM requests carry no SubscriptionID; their answers are matched by contract ID in
        /// ProcessPrice.
        /// </summary>
        void SubscribeContract(HashSet<int> set, SubscriptionType type, Contract contract, bool on)
        {
            lock (set)
            {
                if (on)
                    set.Add(contract.ID);
                else
                    set.Remove(contract.ID);
            }
            Send(new ClientRequest { Price = new PriceRequest { Subscribe = on ? SubscribeType.Subscribe : SubscribeType.Unsubscribe, Type = type, ContractID = contract.ID } });
        }
        #endregion

        #region Ticks, bars, history, histogram
        public Subscription RequestTicks(Contract contract, DateTime StartDate, DateTime EndDate)
        {
            // SubscribeType.Load asks for the range once. The Subscribe variants below pass
            // DateTime.MinValue as the end and keep the feed open. Ticks and daily history send
            // interval 0.
            return Request(SubscribeType.Load, SubscriptionType.Tick, contract, StartDate, EndDate, 0, false);
        }

        public Subscription SubscribeTicks(Contract contract, DateTime StartDate)
        {
            return Request(SubscribeType.Subscribe, SubscriptionType.Tick, contract, StartDate, DateTime.MinValue, 0, false);
        }

        public Subscription RequestBars(Contract contract, DateTime StartDate, DateTime EndDate, TimeSpan Interval)
        {
            // For time bars the TimeSpan is sent as whole minutes through Minutes, so any interval
            // under half a minute becomes 1.
            return Request(SubscribeType.Load, SubscriptionType.Bar, contract, StartDate, EndDate, Minutes(Interval), false);
        }

        public Subscription SubscribeBars(Contract contract, DateTime StartDate, TimeSpan Interval)
        {
            return Request(SubscribeType.Subscribe, SubscriptionType.Bar, contract, StartDate, DateTime.MinValue, Minutes(Interval), false);
        }

        /// <summary>
        /// Overloads taking a SubscriptionType send Interval unchanged, in whatever unit that type
        /// uses.
        /// </summary>
        public Subscription RequestBars(Contract contract, DateTime StartDate, DateTime EndDate, SubscriptionType Type, int Interval)
        {
            return Request(SubscribeType.Load, Type, contract, StartDate, EndDate, Interval, false);
        }

        public Subscription SubscribeBars(Contract contract, DateTime StartDate, SubscriptionType Type, int Interval)
        {
            return Request(SubscribeType.Subscribe, Type, contract, StartDate, DateTime.MinValue, Interval, false);
        }

        /// <summary>
        /// IgnoreSessionBoundaries passes straight into the request; every other overload sends
        /// false.
        /// </summary>
        public Subscription RequestBars(Contract contract, DateTime StartDate, DateTime EndDate, SubscriptionType Type, int Interval, bool IgnoreSessionBoundaries)
        {
            return Request(SubscribeType.Load, Type, contract, StartDate, EndDate, Interval, IgnoreSessionBoundaries);
        }

        public Subscription SubscribeBars(Contract contract, DateTime StartDate, SubscriptionType Type, int Interval, bool IgnoreSessionBoundaries)
        {
            return Request(SubscribeType.Subscribe, Type, contract, StartDate, DateTime.MinValue, Interval, IgnoreSessionBoundaries);
        }

        public Subscription RequestTickBars(Contract contract, DateTime StartDate, DateTime EndDate, int Interval)
        {
            return Request(SubscribeType.Load, SubscriptionType.TickBar, contract, StartDate, EndDate, Interval, false);
        }

        public Subscription SubscribeTickBars(Contract contract, DateTime StartDate, int Ticks)
        {
            return Request(SubscribeType.Subscribe, SubscriptionType.TickBar, contract, StartDate, DateTime.MinValue, Ticks, false);
        }

        public Subscription RequestVolumeBars(Contract contract, DateTime StartDate, DateTime EndDate, int Volume)
        {
            return Request(SubscribeType.Load, SubscriptionType.VolumeBar, contract, StartDate, EndDate, Volume, false);
        }

        public Subscription SubscribeVolumeBars(Contract contract, DateTime StartDate, int Volume)
        {
            return Request(SubscribeType.Subscribe, SubscriptionType.VolumeBar, contract, StartDate, DateTime.MinValue, Volume, false);
        }

        /// <summary>
        /// Bars of a price range of Range ticks.
        /// </summary>
        public Subscription RequestRangeBars(Contract contract, DateTime StartDate, DateTime EndDate, int Range)
        {
            return Request(SubscribeType.Load, SubscriptionType.RangeBar, contract, StartDate, EndDate, Range, false);
        }

        public Subscription SubscribeRangeBars(Contract contract, DateTime StartDate, int Range)
        {
            return Request(SubscribeType.Subscribe, SubscriptionType.RangeBar, contract, StartDate, DateTime.MinValue, Range, false);
        }

        /// <summary>
        /// Daily bars.
        /// </summary>
        public Subscription RequestHistory(Contract contract, DateTime StartDate, DateTime EndDate)
        {
            return Request(SubscribeType.Load, SubscriptionType.History, contract, StartDate, EndDate, 0, false);
        }

        public Subscription SubscribeHistory(Contract contract, DateTime StartDate)
        {
            return Request(SubscribeType.Subscribe, SubscriptionType.History, contract, StartDate, DateTime.MinValue, 0, false);
        }

        /// <summary>
        /// A histogram has no date range or interval, so both dates go as DateTime.MinValue and the
        /// interval as 0.
        /// </summary>
        public Subscription SubscribeHistogram(Contract contract)
        {
            return Request(SubscribeType.Subscribe, SubscriptionType.Histogram, contract, DateTime.MinValue, DateTime.MinValue, 0, false);
        }

        /// <summary>
        /// Quotes to deal an amount of the contract's currency pair, re-quoted as the price moves until EndDate.
        /// </summary>
        public Subscription SubscribeDealQuote(Contract contract, int quantity, Currency currency, OrderSide side, DateTime endDate)
        {
            // The quote window starts now, and endDate bounds how long quotes keep coming.
            PriceRequest request = NewPriceRequest(SubscribeType.Subscribe, SubscriptionType.DealQuote, contract, DateTime.UtcNow, endDate, 0, false);
            // A null currency is sent as ID 0.
            request.CurrencyID = currency != null ? currency.ID : 0;
            request.Amount = quantity;
            request.DealQuoteRequest = new DealQuoteRequest { Side = side };
            // It is created as a DealQuoteSubscription, which is the only kind ProcessPrice hands
            // DealQuote answers to.
            return Start(new DealQuoteSubscription(this, contract, request));
        }

        /// <summary>
        /// Quotes to swap a quantity of the contract into a quantity of another.
        /// </summary>
        public Subscription SubscribeDealQuote(Contract contract, Contract swapToContract, int quantity, int quantity2, OrderSide side)
        {
            // There is no end date and no currency: the second leg's contract and quantity define
            // the swap.
            PriceRequest request = NewPriceRequest(SubscribeType.Subscribe, SubscriptionType.DealQuote, contract, DateTime.UtcNow, DateTime.MinValue, 0, false);
            request.Amount = quantity;
            request.DealQuoteRequest = new DealQuoteRequest { Side = side, SecondLegContractID = swapToContract.ID, SecondLegQty = quantity2 };
            return Start(new DealQuoteSubscription(this, contract, request));
        }

        /// <summary>
        /// Stops a subscription and removes it from Subscriptions.
        /// </summary>
        public void CancelSubscription(Subscription sub)
        {
            // The subscription is removed locally before the request goes out, so later packets
            // for this ID find no subscription and ProcessPrice drops them. The unsubscribe names
            // the subscription's own ID, contract and type.
            subscriptions.Remove(sub);
            Send(new ClientRequest { Price = new PriceRequest { Subscribe = SubscribeType.Unsubscribe, SubscriptionID = sub.ID, ContractID = sub.Request.ContractID, Type = sub.Type } });
        }

        static int Minutes(TimeSpan interval)
        {
            // Rounds to the nearest minute using Math.Round's default to-even rule, with a floor
            // of 1. For example, 90 s is 1.5 min and gives 2; 150 s is 2.5 min and also gives 2;
            // 30 s is 0.5 min, rounds to 0 and is raised to 1.
            return Math.Max(1, (int)Math.Round(interval.TotalMinutes));
        }

        PriceRequest NewPriceRequest(SubscribeType subscribe, SubscriptionType type, Contract contract, DateTime start, DateTime end, int interval, bool ignoreSessionBoundaries)
        {
            // Each request gets a fresh SubscriptionID from NextRequestID, and server packets are
            // routed back to the Subscription by it.
            return new PriceRequest
            {
                Subscribe = subscribe,
                Type = type,
                SubscriptionID = NextRequestID(),
                ContractID = contract.ID,
                StartDate = Utc(start),
                EndDate = Utc(end),
                Interval = interval,
                IgnoreSessionBoundaries = ignoreSessionBoundaries
            };
        }

        /// <summary>
        /// Times travel in UTC; a time of no kind (as a COM date gives) is taken to be UTC already, as the times the client hands out are.
        /// </summary>
        static DateTime Utc(DateTime time)
        {
            // Local times are converted. Utc and Unspecified times are only relabelled with their
            // clock value unchanged, so DateTime.MinValue stays MinValue.
            return time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : DateTime.SpecifyKind(time, DateTimeKind.Utc);
        }

        Subscription Request(SubscribeType subscribe, SubscriptionType type, Contract contract, DateTime start, DateTime end, int interval, bool ignoreSessionBoundaries)
        {
            return Start(new Subscription(contract, NewPriceRequest(subscribe, type, contract, start, end, interval, ignoreSessionBoundaries)));
        }

        Subscription Start(Subscription subscription)
        {
            // The subscription is registered before the request is sent, so the answer finds it by
            // ID. It is added and returned even when Send returns false.
            subscriptions.Add(subscription);
            Send(new ClientRequest { Price = subscription.Request });
            return subscription;
        }

        /// <summary>
        /// After an automatic reconnect: every live subscription again, under its old ID.
        /// </summary>
        void Resubscribe()
        {
            List<int> quotes, doms;
            // Each set is copied under its own lock, so the sends below run without holding it.
            lock (quoteSubscriptions) quotes = new List<int>(quoteSubscriptions);
            lock (domSubscriptions) doms = new List<int>(domSubscriptions);
            foreach (int id in quotes)
                Send(new ClientRequest { Price = new PriceRequest { Subscribe = SubscribeType.Subscribe, Type = SubscriptionType.Quote, ContractID = id } });
            foreach (int id in doms)
                Send(new ClientRequest { Price = new PriceRequest { Subscribe = SubscribeType.Subscribe, Type = SubscriptionType.DOM, ContractID = id } });
            // Only updatable subscriptions are replayed, with the same Request and therefore the
            // same SubscriptionID. Their Loaded flag and partial buffers are reset so the history
            // that arrives again is gathered afresh, not appended to stale pieces. Other
            // subscriptions are left as they are.
            foreach (Subscription subscription in subscriptions.Values)
                if (subscription.Updatable)
                {
                    subscription.Loaded = false;
                    subscription.PendingBars.Clear();
                    subscription.PendingTicks.Clear();
                    Send(new ClientRequest { Price = subscription.Request });
                }
        }
        #endregion

        #region Server price messages
        /// <summary>
        /// Applies a price message: the batch, then Quote, DOM, Tick / Ticks, Bars, Histogram, DealQuote. Quotes and
        /// DOM are the contract's; the rest belongs to the subscription of the message's SubscriptionID.
        /// </summary>
        void ProcessPrice(PriceResponse response)
        {
            // A batch's inner messages are applied first, each through this same method, before
            // this message's own fields.
            if (response.Batch != null)
                response.Batch.ForEach(ProcessPrice);
            if (response.Quote != null)
            {
                // A quote without its own contract ID uses the message's ID; an unknown contract
                // is skipped.
                Contract contract = contracts.GetContract(response.Quote.ContractID != 0 ? response.Quote.ContractID : response.ContractID);
                if (contract != null)
                {
                    // The first quote for a contract creates its Price, and later quotes update
                    // that same entity.
                    if (contract.Price == null)
                        contract.Price = new Price(new Quote { ContractID = contract.ID });
                    Quote quote = contract.Price.Entity;
                    // Pit is copied outright before UpdateDiff merges the remaining fields into
                    // the quote.
                    quote.Pit = response.Quote.Pit;
                    quote.UpdateDiff(response.Quote, quote);
                    // OnPriceChanged fires for every quote, OnPriceTick only when the quote
                    // carries trade fields.
                    Raise(OnPriceChanged, contract, contract.Price);
                    if (response.Quote.HasTickFields)
                        Raise(OnPriceTick, contract, contract.Price);
                }
            }
            if (response.DOM != null)
            {
                Contract contract = contracts.GetContract(response.DOM.ContractID != 0 ? response.DOM.ContractID : response.ContractID);
                if (contract != null)
                {
                    // A delta is merged into the existing depth. A full snapshot, or a delta
                    // arriving before any depth exists, replaces it with a new DOM.
                    if (response.DOM.Delta && contract.Depth != null)
                        contract.Depth.Entity.Update(response.DOM, true);
                    else
                        contract.Depth = new DOM(response.DOM);
                    Raise(OnDOMChanged, contract);
                }
            }
            // A message whose SubscriptionID names no known subscription stops here, after its
            // quote and depth have been applied.
            Subscription subscription = subscriptions[response.SubscriptionID];
            if (subscription == null)
                return;
            if (response.Ticks != null)
            {
                // Tick history comes as chunks with Items, followed by a closing packet without
                // Items. The closing packet delivers everything gathered as one Ticks and marks
                // the load done.
                if (response.Ticks.Items != null)
                    subscription.PendingTicks.AddRange(response.Ticks.Items);
                else
                {
                    Ticks ticks = new Ticks(subscription.PendingTicks);
                    subscription.PendingTicks.Clear();
                    MarkLoaded(subscription);
                    Raise(OnTicksReceived, subscription, ticks);
                }
            }
            // A live single tick is raised at once, without buffering.
            if (response.Tick != null)
                Raise(OnTicksReceived, subscription, new Ticks(new[] { response.Tick }));
            if (response.Bars != null)
                ApplyBars(subscription, response.Bars);
            if (response.Histogram != null)
            {
                // The latest histogram is kept on the contract as well as passed to the event.
                subscription.ContractItem.LastHistogram = new Histogram(response.Histogram);
                Raise(OnHistogramReceived, subscription, subscription.ContractItem.LastHistogram);
            }
            if (response.DealQuote != null && subscription is DealQuoteSubscription)
            {
                // A state above Active ends the deal quote: the subscription leaves Subscriptions,
                // but this final update is still raised.
                if (response.DealQuote.State > DealQuoteState.Active)
                    subscriptions.Remove(subscription);
                Raise(OnDealQuoteUpdated, new DealQuote((DealQuoteSubscription)subscription, response.DealQuote));
            }
        }

        /// <summary>
        /// History bars gather until the final packet (Items null) and arrive in one event; later bars replace the
        /// last bar of the same time or follow it, one event each.
        /// </summary>
        void ApplyBars(Subscription subscription, Bars bars)
        {
            List<Data.Bar> arrived;
            // Until the history is loaded, packets with Items are only buffered and raise nothing.
            if (!subscription.Loaded)
            {
                if (bars.Items != null)
                {
                    subscription.PendingBars.AddRange(bars.Items);
                    return;
                }
                // On the closing packet, the buffer becomes both the arrived set and the
                // subscription's Bars, as separate lists, so later live bars change Bars alone.
                arrived = new List<Data.Bar>(subscription.PendingBars);
                subscription.PendingBars.Clear();
                subscription.Bars = new List<Data.Bar>(arrived);
                MarkLoaded(subscription);
            }
            else
            {
                // Once loaded, a closing packet without Items carries nothing new.
                if (bars.Items == null)
                    return;
                arrived = bars.Items;
                foreach (Data.Bar bar in arrived)
                {
                    List<Data.Bar> known = subscription.Bars;
                    // A bar with the same Timestamp as the last known bar is an update of it; any
                    // other bar is appended. For example, with the last bar at 10:05, arrivals of
                    // 10:05 and then 10:06 first replace it and then add one.
                    if (known.Count > 0 && known[known.Count - 1].Timestamp == bar.Timestamp)
                        known[known.Count - 1] = bar;
                    else
                        known.Add(bar);
                }
            }
            Bar[] result = arrived.ConvertAll(bar => new Bar(bar)).ToArray();
            // History subscriptions report through OnHistoryReceived and all others through
            // OnBarsReceived, each time with only the bars of this packet or load.
            Raise(subscription.Type == SubscriptionType.History ? OnHistoryReceived : OnBarsReceived, subscription, result);
        }

        /// <summary>
        /// The history has arrived: a one-shot request is done and leaves Subscriptions.
        /// </summary>
        void MarkLoaded(Subscription subscription)
        {
            // A subscription that is not Updatable is finished once loaded and leaves
            // Subscriptions; updatable ones stay to receive live bars.
            subscription.Loaded = true;
            if (!subscription.Updatable)
                subscriptions.Remove(subscription);
        }
        #endregion
    }
}
