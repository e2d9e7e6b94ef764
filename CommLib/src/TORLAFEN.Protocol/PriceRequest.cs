/*
 * One message type carries both price subscription requests and their responses. Request fields
 * use tags 1 to 15, and response payloads use tags 99 and above. PriceResponse adds an untagged
 * cache of serialized bytes and a shallow Clone, and DealQuoteRequest describes an optional second
 * leg.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

using TORLAFEN.Data;

using ProtoSharp.Core;

namespace TORLAFEN.Protocol
{
    public class PriceRequest
    {
        [Tag(1)]
        public SubscribeType Subscribe;

        [Tag(2)]
        public SubscriptionType Type;

        [Tag(3)]
        public DateTime StartDate;

        [Tag(4)]
        public DateTime EndDate;               

        [Tag(5)]
        public int Interval;

        [Tag(6)]
        public int SubscriptionID;

        [Tag(7)]
        public int ContractID;

        [Tag(8)]
        public int CurrencyID;

        [Tag(10)]
        public bool Delayed;

        [Tag(11)]
        public bool IgnoreSessionBoundaries;

        [Tag(12)]
        public int Priority;

        [Tag(13)]
        public int PendingRequestID;

        [Tag(14)]
        public DealQuoteRequest DealQuoteRequest;

        [Tag(15)]
        public int Amount;

        //Responses
        [Tag(99)]
        public bool Pit;

        [Tag(100)]
        public Quote Quote;

        [Tag(101)]
        public DOM DOM;

        [Tag(102)]
        public Histogram Histogram;

        [Tag(103)]
        public Bars Bars;

        [Tag(104)]
        public Ticks Ticks;

        [Tag(105)]
        public Tick Tick;

        [Tag(106)]
        public DealQuote DealQuote;

        [Tag(200)]
        public List<byte[]> RawData;

        /// <summary>
        /// A response can carry nested responses, so one message can batch several.
        /// </summary>
        [Tag(201)]
        public List<PriceResponse> Batch;

        [Tag(300)]
        public int ProviderID;
    }

    public class PriceResponse : PriceRequest
    {
        public byte[] Serialized;

        /// <summary>
        /// MemberwiseClone is shallow: Quote, DOM, the lists and other references stay shared with
        /// the original, while Serialized starts null.
        /// </summary>
        public PriceResponse Clone()
        {
            PriceResponse response = (PriceResponse)MemberwiseClone();
            response.Serialized = null;
            return response;
        }

        /// <summary>
        /// True when the response carries neither DOM nor Quote, e.g. only Bars, Ticks or a Batch.
        /// </summary>
        public bool RequiresLocalSubID
        {
            get { return DOM == null && Quote == null; }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DealQuoteRequest
    {
        [Tag(1)]
        public OrderSide Side;
        [Tag(2)]
        public int SecondLegContractID;
        [Tag(3)]
        public int SecondLegQty;
    }
}
