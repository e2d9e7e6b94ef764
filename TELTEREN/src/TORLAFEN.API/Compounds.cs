/*
 * Builds user-defined compounds from legs, checks them, and turns them into contracts. A
 * CustomCompound wraps a Compound entity, and AddLeg appends legs to that entity. Verify checks
 * the legs against the client's contracts before an order. ToContract creates a Contract from the
 * first leg whose contract is known and registers it with the client. Later calls for the same ID
 * return that registered contract.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
    /// <summary>
    /// A compound the user builds from legs; it trades as a contract of its own, with a local (negative) ID.
    /// </summary>
    public class CustomCompound
    {
        readonly TORLAFENClient client;
        internal readonly Compound Entity;

        internal CustomCompound(TORLAFENClient client, Compound entity)
        {
            this.client = client;
            Entity = entity;
            // Fills in missing legs and a zero ID, so entities from any source can be used.
            if (Entity.Legs == null)
                Entity.Legs = new List<CompoundLeg>();
            if (Entity.ID == 0)
                Entity.ID = client.NextLocalID();
        }

        public int ID { get { return Entity.ID; } }
        public CompoundType CompoundType { get { return Entity.CompoundType; } }

        public CustomCompoundLegList Legs
        {
            get
            {
                // Builds new wrappers over the entity's legs on each read.
                CustomCompoundLegList legs = new CustomCompoundLegList();
                foreach (CompoundLeg leg in Entity.Legs)
                    legs.Add(new CustomCompoundLeg(client, leg));
                return legs;
            }
        }

        public void AddLeg(Contract Contract, OrderSide Side, int Qty)
        {
            // LegNo starts at 1, so the first leg is 1. A null contract gives ContractID 0 and a
            // null symbol.
            Entity.Legs.Add(new CompoundLeg
            {
                ContractID = Contract != null ? Contract.ID : 0,
                ContractSymbol = Contract != null ? Contract.Symbol : null,
                Side = Side,
                Quantity = Qty,
                CompoundID = ID,
                LegNo = Entity.Legs.Count + 1
            });
            // Only the first leg with a contract sets the base contract.
            if (Entity.BaseContractID == 0 && Contract != null)
                Entity.BaseContractID = Contract.Entity.BaseContractID;
        }

        /// <summary>
        /// What keeps the compound from trading as an order of the given type: no legs, a single leg, a leg without a
        /// known contract, a leg quantity below one, a contract used twice, legs in different currencies, or a stop
        /// type (compounds trade at market or limit only). None for a complete compound.
        /// </summary>
        public CustomCompoundError Verify(CustomCompoundOrderType orderType)
        {
            // Checks run in order and the first failure is returned. Leg problems are therefore
            // reported before the order type. For example, a Stop order on a compound whose legs
            // use one contract twice returns DuplicateLeg.
            if (Entity.Legs.Count == 0)
                return CustomCompoundError.NoLegs;
            if (Entity.Legs.Count < 2)
                return CustomCompoundError.TooFewLegs;
            HashSet<int> seen = new HashSet<int>();
            Currency currency = null;
            foreach (CompoundLeg leg in Entity.Legs)
            {
                Contract contract = client.Contracts.GetContract(leg.ContractID);
                // IDs of zero or below are rejected, which excludes contracts with local IDs.
                if (contract == null || contract.ID <= 0)
                    return CustomCompoundError.InvalidContract;
                if (leg.Quantity < 1)
                    return CustomCompoundError.InvalidQuantity;
                if (!seen.Add(leg.ContractID))
                    return CustomCompoundError.DuplicateLeg;
                if (currency != null && contract.Currency != currency)
                    return CustomCompoundError.DifferentCurrencies;
                currency = contract.Currency;
            }
            if (orderType != CustomCompoundOrderType.Market && orderType != CustomCompoundOrderType.Limit)
                return CustomCompoundError.UnsupportedOrderType;
            return CustomCompoundError.None;
        }

        /// <summary>
        /// The compound as a contract, named as Compound.ComposeContractName names compounds; the client knows it from then on.
        /// </summary>
        public Contract ToContract()
        {
            // Once the compound is registered, this returns the stored contract even if legs have
            // been added since.
            Contract known = client.Contracts.GetContract(ID);
            if (known != null)
                return known;
            List<Compound.CommonLegDeclaration> legs = new List<Compound.CommonLegDeclaration>();
            Contract first = null;
            foreach (CompoundLeg leg in Entity.Legs)
            {
                Contract contract = client.Contracts.GetContract(leg.ContractID);
                // Legs without a known contract are left out of the name.
                if (contract == null)
                    continue;
                first = first ?? contract;
                legs.Add(new Compound.CommonLegDeclaration
                {
                    Quantity = Tools.IsBuySide(leg.Side) ? leg.Quantity : -leg.Quantity,
                    ExpirationDate = contract.ExpirationDate,
                    IsOption = contract.IsOption,
                    IsFuture = contract.IsFuture,
                    IsEquity = contract.IsEquityAsset,
                    IsForex = contract.IsForex,
                    MonthYear = contract.MonthYear,
                    Suffix = contract.IsOption ? contract.Entity.Suffix : string.Empty
                });
            }
            // Without a single known leg no contract is made.
            if (first == null)
                return null;
            // Base symbol, currency, tick size, size and expiry are taken from the first known
            // leg.
            Data.Contract entity = new Data.Contract
            {
                ID = ID,
                BaseSymbol = first.BaseSymbol,
                BaseContractID = first.Entity.BaseContractID,
                CurrencyID = first.Entity.CurrencyID,
                TickSize = first.TickSize,
                ContractSize = first.ContractSize,
                ExpirationDate = first.ExpirationDate,
                Compound = Entity
            };
            entity.Symbol = Entity.ComposeContractName(first.BaseSymbol, first.ExpirationDate, legs);
            Contract result = new Contract(client, entity);
            client.Contracts.Add(result);
            return result;
        }

        public override string ToString()
        {
            return string.Format("{0} of {1} legs", CompoundType, Entity.Legs.Count);
        }
    }

    public class CustomCompoundLeg : Leg
    {
        internal CustomCompoundLeg(TORLAFENClient client, CompoundLeg entity)
            : base(client, entity)
        {
        }

        /// <summary>
        /// Read from the CompoundLeg held by the base class.
        /// </summary>
        public OrderSide Side { get { return Entity.Side; } }
    }

    public class CustomCompoundLegList
    {
        readonly List<CustomCompoundLeg> legs = new List<CustomCompoundLeg>();

        public int Count { get { return legs.Count; } }

        /// <summary>
        /// An index out of range throws, as List&lt;T&gt; does.
        /// </summary>
        public CustomCompoundLeg this[int index] { get { return legs[index]; } }

        internal void Add(CustomCompoundLeg leg)
        {
            legs.Add(leg);
        }

        public override string ToString()
        {
            return string.Format("{0} legs", Count);
        }
    }
}
