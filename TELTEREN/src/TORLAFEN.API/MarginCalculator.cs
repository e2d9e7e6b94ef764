/*
 * Builds what-if margin requests over an account and answers them locally. Compute first calls
 * Check, then gives each contract a range of net lots: the account's current net, replaced by any
 * hypothetical position, and shifted by the hypothetical orders. Each contract's larger absolute
 * end is multiplied by the per-lot margins its product gives and by its currency's current price,
 * and the products are summed into the response totals. Option value uses the upper end of each
 * range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TORLAFEN.Data;

namespace TORLAFEN.API.MarginCalculator
{
    /// <summary>
    /// What-if margin request for an account: hypothetical positions and orders on top of the account's positions.
    /// </summary>
    public class MarginCalculatorRequest
    {
        /// <summary>
        /// Owned by the request; callers add to these lists through the Positions and Orders
        /// properties.
        /// </summary>
        readonly HypoPositionList positions = new HypoPositionList();
        readonly HypoOrderList orders = new HypoOrderList();

        public Account Account { get; set; }
        /// <summary>
        /// Assigned inside the library and copied into the response, so an answer can be matched to
        /// its request.
        /// </summary>
        public int RequestID { get; internal set; }
        public HypoPositionList Positions { get { return positions; } }
        public HypoOrderList Orders { get { return orders; } }

        /// <summary>
        /// Throws when the request cannot be computed: no account, or a hypothetical entry without contract or with a bad range.
        /// </summary>
        public void Check()
        {
            if (Account == null)
                throw new TORLAFENError("The margin request has no account");
            // A hypothetical position must have a contract and MinHypoNet no larger than
            // MaxHypoNet; equal values are allowed.
            foreach (HypoPosition position in positions.Items)
                if (position.Contract == null || position.MinHypoNet > position.MaxHypoNet)
                    throw new TORLAFENError("A hypothetical position needs a contract and MinHypoNet <= MaxHypoNet");
            foreach (HypoOrder order in orders.Items)
                if (order.Contract == null || order.Qty <= 0)
                    throw new TORLAFENError("A hypothetical order needs a contract and a quantity");
        }

        /// <summary>
        /// Per contract, the net runs from the current net (or MinHypoNet when a hypothetical position gives it) plus the
        /// hypothetical orders (buys +, sells -) up to the same with MaxHypoNet. Margins take the larger end; all figures in USD.
        /// </summary>
        internal MarginCalculatorResponse Compute()
        {
            Check();
            // Keyed by Contract instance, since Contract does not override equality; each value
            // holds the low and high net for that contract.
            Dictionary<Contract, int[]> range = new Dictionary<Contract, int[]>();
            foreach (Position position in Account.AvgPositions.Values)
                range[position.Contract] = new[] { position.Net.Volume, position.Net.Volume };
            foreach (HypoPosition position in positions.Items)
                range[position.Contract] = new[] { position.MinHypoNet, position.MaxHypoNet };
            foreach (HypoOrder order in orders.Items)
            {
                int[] net;
                if (!range.TryGetValue(order.Contract, out net))
                    range[order.Contract] = net = new[] { 0, 0 };
                int signed = Tools.IsBuySide(order.Side) ? order.Qty : -order.Qty;
                net[0] += signed;
                // The order shifts both ends by the same signed quantity. Example: a hypothetical
                // position from -1 to 4 plus a buy of 2 gives 1 to 6.
                net[1] += signed;
            }
            MarginCalculatorResponse response = new MarginCalculatorResponse { RequestID = RequestID };
            foreach (KeyValuePair<Contract, int[]> pair in range)
            {
                Contract contract = pair.Key;
                Currency currency = contract.Currency;
                // The currency's current price converts the per-lot figures into the totals; a
                // contract with no currency uses a rate of 1.
                double rate = currency != null ? currency.CurrentPrice : 1;
                // The end farther from zero sets the lot count; for example, the range -3 to 2
                // gives 3 lots.
                int lots = Math.Max(Math.Abs(pair.Value[0]), Math.Abs(pair.Value[1]));
                response.InitialMarginRequirements += lots * contract.GetInitialMargin(Account) * rate;
                response.MaintenanceMarginRequirements += lots * contract.GetMaintenanceMargin(Account) * rate;
                if (contract.IsOption && contract.CurrentPrice != null)
                    response.NetOptionValue += pair.Value[1] * contract.CurrentPrice.LastPrice * contract.ContractSize * rate;
            }
            // These two totals copy the margin sums; no separate calculation produces them.
            response.PreTradeCashRequirements = response.InitialMarginRequirements;
            response.RiskValue = response.MaintenanceMarginRequirements;
            return response;
        }

        public override string ToString()
        {
            return string.Format("Margin request #{0} {1}: {2} positions, {3} orders", RequestID, Account, positions.Count, orders.Count);
        }
    }

    public class HypoPosition
    {
        public Contract Contract { get; set; }
        public int MinHypoNet { get; set; }
        public int MaxHypoNet { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1}..{2}", Contract, MinHypoNet, MaxHypoNet);
        }
    }

    public class HypoPositionList
    {
        /// <summary>
        /// Internal so that Check and Compute can walk the entries, while callers outside the
        /// library only add entries and read Count.
        /// </summary>
        internal readonly List<HypoPosition> Items = new List<HypoPosition>();

        public int Count { get { return Items.Count; } }

        public void Add(HypoPosition position)
        {
            Items.Add(position);
        }

        public override string ToString()
        {
            return string.Format("{0} positions", Count);
        }
    }

    public class HypoOrder
    {
        public Contract Contract { get; set; }
        public OrderSide Side { get; set; }
        public int Qty { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", Side, Qty, Contract);
        }
    }

    public class HypoOrderList
    {
        internal readonly List<HypoOrder> Items = new List<HypoOrder>();

        public int Count { get { return Items.Count; } }

        public HypoOrder this[int index] { get { return Items[index]; } }

        public void Add(HypoOrder order)
        {
            Items.Add(order);
        }

        public override string ToString()
        {
            return string.Format("{0} orders", Count);
        }
    }

    public class MarginCalculatorResponse
    {
        public int RequestID { get; internal set; }
        public double InitialMarginRequirements { get; internal set; }
        public double MaintenanceMarginRequirements { get; internal set; }
        public double NetOptionValue { get; internal set; }
        public double PreTradeCashRequirements { get; internal set; }
        public double RiskValue { get; internal set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Margin #{0}: initial {1}, maintenance {2}, options {3}", RequestID, InitialMarginRequirements, MaintenanceMarginRequirements, NetOptionValue);
        }
    }
}
