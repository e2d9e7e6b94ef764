// Stand-in for the trading server, for development and tests, not the real server.
// This file: the order engine (confirmation, working orders filled in full at the last price, modify and
// cancel, OCO rings, linked orders, pit orders and the broker jobs, allocation-block and custom-compound
// orders, deal-quote orders).
using System;
using System.Collections.Generic;
using System.Linq;
using TORLAFEN;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace StandIn
{
	public partial class Server
	{
		readonly SortedDictionary<int, OrderRec> m_Orders = new SortedDictionary<int, OrderRec>();
		int m_OrderID;		// server IDs of orders
		int m_CommonID;		// server IDs of versions, commands, states and fills

		class OrderRec
		{
			public Order Order;
			public OrderVersion Version;		// the version in force
			public readonly List<OrderVersion> Versions = new List<OrderVersion>();
			public readonly List<OrderCommand> Commands = new List<OrderCommand>();
			public readonly List<State> States = new List<State>();
			public readonly List<Fill> Fills = new List<Fill>();
			public OrderExtendedData Ext;
			public AllocationBlock Block;		// on an allocation-block root
			public List<OrderRec> Children;		// the allocation-block children of a root
			public OrderRec Root;				// the root of an allocation-block child
			public OrderLink Link;				// on a linked order: it waits for Link.OrderID
			public OCOOrderLink Oco;
			public OrderCommand Pending;		// a trader's command on a pit order, waiting for the broker
			public OrderVersion PendingVersion;
			public bool Triggered;				// stop reached on a stop-limit order
			public int Filled;

			public bool Final
			{
				get { return Order.CurrentState == OrderState.Completed || Order.CurrentState == OrderState.Cancelled || Order.CurrentState == OrderState.Rejected; }
			}
		}

		void OnOrder(Conn conn, OrderRequest request)
		{
			if (request.OrderRequests != null && request.OrderRequests.Count > 0)
				NewOrders(conn, request, request.OrderRequests);
			else if (request.Order != null)
				NewOrders(conn, null, new List<OrderRequest> { request });
			else if (request.Command != null)
				OnCommand(conn, request);
			else if (request.State != null)
				OnBrokerState(conn, request.State);
			else if (request.Fill != null && request.Fill.Active)
				OnAddFill(conn, request.Fill);
			else if (request.Fill != null)
				OnCancelFill(conn, request.Fill);
			else
				Error(conn, "empty order request");
		}

		#region New orders

		// One order, or a group (OCO, linked) accepted or rejected as a whole.
		void NewOrders(Conn conn, OrderRequest group, List<OrderRequest> items)
		{
			if (items.Exists(i => i.Order == null))
			{
				Error(conn, "an order request without an order");
				return;
			}
			string reason = items.Select(i => Validate(conn.User, i)).FirstOrDefault(r => r != null);
			var ids = new Dictionary<int, int>();		// temp ID -> server ID
			var temps = items.ConvertAll(i => i.Order.ID);
			var recs = new List<OrderRec>();
			var now = DateTime.UtcNow;
			foreach (var item in items)
			{
				var o = item.Order;
				ids[o.ID] = ++m_OrderID;
				o.ID = m_OrderID;
				o.UserID = conn.User.ID;
				if (o.Timestamp == default(DateTime)) o.Timestamp = now;
				var rec = new OrderRec { Order = o };
				rec.Version = item.Version ?? new OrderVersion();
				rec.Version.ID = ++m_CommonID;
				rec.Version.OrderID = o.ID;
				rec.Versions.Add(rec.Version);
				var create = item.Command ?? new OrderCommand { Type = CommandType.Create };
				create.ID = ++m_CommonID;
				create.OrderID = o.ID;
				create.State = reason == null ? CommandState.Executed : CommandState.Failed;
				create.ResultComments = reason;
				create.ResultTimestamp = now;
				rec.Commands.Add(create);
				rec.Ext = item.OrderExtData;
				if (rec.Ext != null) rec.Ext.ID = rec.Ext.OrderID = o.ID;
				m_Orders[o.ID] = rec;
				recs.Add(rec);
			}
			var replies = new List<OrderRequest>();
			for (int n = 0; n < items.Count; n++)
			{
				var item = items[n];
				var rec = recs[n];
				var reply = new OrderRequest { ReplaceLocalID = temps[n], Order = rec.Order, Version = rec.Version, Command = rec.Commands[0], OrderExtData = rec.Ext };
				if (item.OrderLink != null)
					reply.OrderLink = rec.Link = new OrderLink { OrderID = Map(ids, item.OrderLink.OrderID), LinkedOrderID = rec.Order.ID };
				if (item.OCOOrderLink != null)
					reply.OCOOrderLink = rec.Oco = new OCOOrderLink { OrderID = rec.Order.ID, OCOOrderID = Map(ids, item.OCOOrderLink.OCOOrderID) };
				if (rec.Ext != null && rec.Ext.OsmChild != null)
					reply.OsmOrderLink = new OsmOrderLink { RootOrderID = Map(ids, rec.Ext.OsmChild.OsmRootID), ChildOrderID = rec.Order.ID };
				if (reason != null)
					reply.State = AddState(rec, OrderState.Rejected, reason);
				else if (item.Held || rec.Link != null)
					reply.State = AddState(rec, OrderState.Held, null);
				else if (!rec.Order.Pit)
					reply.State = AddState(rec, OrderState.Working, null);
				if (reason == null && item.AllocBlock != null)
					Allocate(rec, item.AllocBlock, reply);
				replies.Add(reply);
			}
			var confirmation = group == null ? replies[0] : new OrderRequest { ExtOrderType = group.ExtOrderType, OrderRequests = replies };
			// the Order of a confirmation still says Sent: the State records carry the rest
			var all = recs.Concat(recs.Where(r => r.Children != null).SelectMany(r => r.Children)).ToList();
			foreach (var rec in all)
				rec.Order.CurrentState = OrderState.Sent;
			var audience = all.SelectMany(r => Viewers(r.Order.AccountID)).Distinct().Where(c => c != conn).ToList();
			conn.Send(new ClientResponse { Order = confirmation });
			foreach (var reply in replies)
				reply.ReplaceLocalID = 0;
			foreach (var viewer in audience)
				viewer.Send(new ClientResponse { Order = confirmation });
			foreach (var rec in all)
				rec.Order.CurrentState = rec.States.Count > 0 ? rec.States[rec.States.Count - 1].NewState : OrderState.Sent;
			foreach (var rec in recs)
				TryFill(rec, conn);
		}

		static int Map(Dictionary<int, int> ids, int id)
		{
			int mapped;
			return ids.TryGetValue(id, out mapped) ? mapped : id;
		}

		string Validate(UserDef user, OrderRequest item)
		{
			var o = item.Order;
			var v = item.Version;
			var block = item.AllocBlock;
			if (block != null)
			{
				if (block.AllocationMap == null || block.AllocationMap.Sum(p => p.Weight) <= 0)
					return "allocation block without weights";
				if (block.AllocationMap.Exists(p => !user.HasAccount(p.AccountID)))
					return "account not allowed";
			}
			if ((block == null || o.AccountID != 0) && !user.HasAccount(o.AccountID))
				return "account not allowed";
			if (o.CustomCompound != null)
			{
				if (o.CustomCompound.Legs == null || o.CustomCompound.Legs.Count == 0 || o.CustomCompound.Legs.Exists(l => !m_Markets.ContainsKey(l.ContractID)))
					return "unknown contract in compound";
			}
			else if (!m_Markets.ContainsKey(o.ContractID))
				return "unknown contract";
			if (o.DealQuote == null)
				return CheckVersion(v);
			if (v == null || v.Quantity <= 0)
				return "invalid quantity";
			if (o.DealQuote.ValidUntil < DateTime.UtcNow)
				return "deal quote expired";
			if (o.DealQuote.Data == null || (Tools.IsBuySide(o.Side) ? o.DealQuote.Data.OfferPx : o.DealQuote.Data.BidPx) == null)
				return "deal quote without a price";
			return null;
		}

		static string CheckVersion(OrderVersion v)
		{
			if (v == null || v.Quantity <= 0)
				return "invalid quantity";
			if (v.Type != OrderType.Market && v.Price == 0 || v.Type == OrderType.StopLimit && v.Price2 == 0)
				return "price missing";
			return null;
		}

		// Allocation-block root: one child order per pair, quantity by weight, the remainder to the first.
		void Allocate(OrderRec root, AllocationBlock block, OrderRequest reply)
		{
			block.OrderID = root.Order.ID;
			root.Block = block;
			root.Children = new List<OrderRec>();
			reply.AllocBlock = block;
			reply.RootABOrder = new RootABOrder { ID = root.Order.ID, Rule = block.AllocationRule, Name = block.Name };
			reply.OrderRequests = new List<OrderRequest>();
			int total = block.AllocationMap.Sum(p => p.Weight);
			int qty = root.Version.Quantity;
			var shares = block.AllocationMap.ConvertAll(p => qty * p.Weight / total);
			shares[0] += qty - shares.Sum();
			for (int n = 0; n < shares.Count; n++)
			{
				if (shares[n] <= 0) continue;
				var pair = block.AllocationMap[n];
				var r = root.Order;
				var o = new Order
				{
					ID = ++m_OrderID, UserID = r.UserID, AccountID = pair.AccountID, Side = r.Side, ContractID = r.ContractID, Comments = r.Comments,
					Timestamp = r.Timestamp, CurrentState = OrderState.Sent, CustomCompound = r.CustomCompound, PitGroupID = r.PitGroupID, RouteID = r.RouteID
				};
				pair.ChildOrderID = o.ID;
				var child = new OrderRec { Order = o, Root = root, Version = root.Version.Clone() };
				child.Version.ID = ++m_CommonID;
				child.Version.OrderID = o.ID;
				child.Version.Quantity = shares[n];
				child.Versions.Add(child.Version);
				child.Commands.Add(new OrderCommand { ID = ++m_CommonID, OrderID = o.ID, Type = CommandType.Create, State = CommandState.Executed, Timestamp = r.Timestamp, ResultTimestamp = DateTime.UtcNow });
				m_Orders[o.ID] = child;
				root.Children.Add(child);
				reply.OrderRequests.Add(new OrderRequest
				{
					Order = o, Version = child.Version, Command = child.Commands[0], State = AddState(child, OrderState.Working, null),
					ChildABOrder = new ChildABOrder(r, o, pair.Weight)
				});
			}
		}

		#endregion

		#region Execution

		State AddState(OrderRec rec, OrderState state, string comments)
		{
			var s = new State { ID = ++m_CommonID, OrderID = rec.Order.ID, NewState = state, Comments = comments ?? "", Timestamp = DateTime.UtcNow };
			rec.States.Add(s);
			rec.Order.CurrentState = state;
			return s;
		}

		void CheckWorkingOrders()
		{
			foreach (var rec in m_Orders.Values.ToList())
				TryFill(rec, null);
		}

		// Fills a working order in full when the last price P crosses it: market at once, buy limit P <= limit,
		// sell limit P >= limit, buy stop P >= stop, sell stop P <= stop, stop-limit a limit at Price2 once P reached Price.
		void TryFill(OrderRec rec, Conn origin)
		{
			var o = rec.Order;
			if (o.CurrentState != OrderState.Working || o.Pit || rec.Root != null || rec.Ext != null && rec.Ext.OsmRoot != null)
				return;
			var v = rec.Version;
			bool buy = Tools.IsBuySide(o.Side);
			double p;
			if (o.DealQuote != null)
				p = (buy ? o.DealQuote.Data.OfferPx : o.DealQuote.Data.BidPx).Value;
			else if (o.CustomCompound != null)
				p = Math.Round(o.CustomCompound.Legs.Sum(l => LegSign(l) * Math.Abs(l.Quantity) * m_Markets[l.ContractID].Last), 8);
			else
				p = m_Markets[o.ContractID].Last;
			bool fill;
			if (o.DealQuote != null || v.Type == OrderType.Market)
				fill = true;
			else if (v.Type == OrderType.Limit)
				fill = buy ? p <= v.Price + 1e-9 : p >= v.Price - 1e-9;
			else if (v.Type == OrderType.Stop)
				fill = buy ? p >= v.Price - 1e-9 : p <= v.Price + 1e-9;
			else
			{
				rec.Triggered |= buy ? p >= v.Price - 1e-9 : p <= v.Price + 1e-9;
				fill = rec.Triggered && (buy ? p <= v.Price2 + 1e-9 : p >= v.Price2 - 1e-9);
			}
			if (fill)
				Execute(rec, p, origin);
		}

		static int LegSign(CompoundLeg leg)
		{
			return (Tools.IsBuySide(leg.Side) ? 1 : -1) * (leg.Quantity < 0 ? -1 : 1);
		}

		// Fills the rest of the order: an allocation-block root fills its children at the same price, a
		// custom compound fills leg by leg at each leg's last price.
		void Execute(OrderRec rec, double price, Conn origin)
		{
			var o = rec.Order;
			int qty = rec.Version.Quantity - rec.Filled;
			rec.Filled += qty;
			int side = Tools.IsBuySide(o.Side) ? 1 : -1;
			if (rec.Children != null)
			{
				SendFill(rec, NewFill(rec, o.ContractID, qty, price, 0), AddState(rec, OrderState.Completed, null), origin);
				foreach (var child in rec.Children.Where(c => c.Order.CurrentState == OrderState.Working))
					Execute(child, price, origin);
			}
			else if (o.CustomCompound != null)
			{
				var legs = o.CustomCompound.Legs;
				for (int n = 0; n < legs.Count; n++)
				{
					var leg = legs[n];
					var fill = NewFill(rec, leg.ContractID, qty * Math.Abs(leg.Quantity), m_Markets[leg.ContractID].Last, side * LegSign(leg));
					SendFill(rec, fill, n == legs.Count - 1 ? AddState(rec, OrderState.Completed, null) : null, origin);
				}
			}
			else
				SendFill(rec, NewFill(rec, o.ContractID, qty, price, side), AddState(rec, OrderState.Completed, null), origin);
			AfterFinal(rec, origin);
		}

		// A fill with a server ID; direction 0 = no position effect (allocation-block root).
		Fill NewFill(OrderRec rec, int contractID, int qty, double price, int direction)
		{
			var fill = new Fill
			{
				ID = ++m_CommonID, OrderID = rec.Order.ID, ContractID = contractID, Quantity = qty, Price = price, Timestamp = DateTime.UtcNow, Active = true,
				Commission = direction != 0 ? Math.Abs(qty) * m_BaseDefs[m_Markets[contractID].Base.ID].Commission : 0
			};
			rec.Fills.Add(fill);
			if (direction != 0)
				m_Execs.Add(new Exec { Fill = fill, AccountID = rec.Order.AccountID, Signed = direction * qty });
			return fill;
		}

		void SendFill(OrderRec rec, Fill fill, State state, Conn origin)
		{
			var response = new ClientResponse { Order = new OrderRequest { Fill = fill, State = state } };
			if (rec.Children == null)
				response.Account = AccountUpdate(rec.Order.AccountID, fill.ContractID);
			if (state != null && state.NewState == OrderState.Completed && rec.Order.CustomCompound != null)
				response.Account.CompoundPositionGroup = NewGroup(rec);
			SendOrderUpdate(rec, response, origin);
		}

		// What follows a final state: the first fill in an OCO ring cancels the others, linked orders start
		// working when their main order completes and are cancelled otherwise, a cancelled root cancels its children.
		void AfterFinal(OrderRec rec, Conn origin)
		{
			var state = rec.Order.CurrentState;
			if (state == OrderState.Completed && rec.Oco != null)
			{
				OrderRec next;
				var link = rec.Oco;
				for (int n = 0; n < m_Orders.Count && m_Orders.TryGetValue(link.OCOOrderID, out next) && next != rec; n++)
				{
					if (!next.Final)
						ServerCancel(next, "OCO", origin);
					if (next.Oco == null) break;
					link = next.Oco;
				}
			}
			foreach (var linked in m_Orders.Values.Where(r => r.Link != null && r.Link.OrderID == rec.Order.ID && r.Order.CurrentState == OrderState.Held).ToList())
			{
				if (state != OrderState.Completed)
					ServerCancel(linked, "main order " + state, origin);
				else
				{
					SendOrderUpdate(linked, new ClientResponse { Order = new OrderRequest { State = AddState(linked, OrderState.Working, null) } }, origin);
					TryFill(linked, origin);
				}
			}
			if (state != OrderState.Completed && rec.Children != null)
				foreach (var child in rec.Children.Where(c => !c.Final))
					ServerCancel(child, "allocation block " + state, origin);
		}

		void ServerCancel(OrderRec rec, string comments, Conn origin)
		{
			SendOrderUpdate(rec, new ClientResponse { Order = new OrderRequest { State = AddState(rec, OrderState.Cancelled, comments) } }, origin);
			AfterFinal(rec, origin);
		}

		// Order and account updates go to every session of every user allowed on the account, and to the requester.
		void SendOrderUpdate(OrderRec rec, ClientResponse response, Conn origin)
		{
			var targets = Viewers(rec.Order.AccountID);
			if (rec.Children != null)
				targets = targets.Union(rec.Children.SelectMany(c => Viewers(c.Order.AccountID))).ToList();
			if (origin != null && !targets.Contains(origin) && m_Conns.Contains(origin))
				targets.Add(origin);
			foreach (var conn in targets)
				conn.Send(response);
		}

		// An allocation-block root is seen by the users of its children's accounts as well.
		static bool Sees(UserDef user, OrderRec rec)
		{
			return user.HasAccount(rec.Order.AccountID) || rec.Children != null && rec.Children.Exists(c => user.HasAccount(c.Order.AccountID));
		}

		List<Conn> Viewers(int accountID)
		{
			return m_Conns.FindAll(c => c.User != null && c.User.HasAccount(accountID));
		}

		#endregion

		#region Commands and broker jobs

		OrderRec Find(Conn conn, int orderID)
		{
			OrderRec rec;
			if (m_Orders.TryGetValue(orderID, out rec) && Sees(conn.User, rec))
				return rec;
			Error(conn, "unknown order " + orderID);
			return null;
		}

		void OnCommand(Conn conn, OrderRequest request)
		{
			var cmd = request.Command;
			var rec = Find(conn, cmd.OrderID);
			if (rec == null) return;
			if (cmd.State == CommandState.Executed || cmd.State == CommandState.Failed)
			{
				OnBrokerCommand(conn, rec, cmd);
				return;
			}
			cmd.ID = ++m_CommonID;
			cmd.OrderID = rec.Order.ID;
			cmd.ResultTimestamp = DateTime.UtcNow;
			rec.Commands.Add(cmd);
			var reply = new OrderRequest { Command = cmd };
			var version = request.Version;
			string failure = rec.Final ? "order is not active"
				: rec.Pending != null ? "a command is pending"
				: cmd.Type == CommandType.Modify ? CheckVersion(version)
				: cmd.Type != CommandType.Cancel ? "unknown command" : null;
			if (failure != null)
			{
				cmd.State = CommandState.Failed;
				cmd.ResultComments = failure;
			}
			else
			{
				if (version != null)
				{
					version.ID = ++m_CommonID;
					version.OrderID = rec.Order.ID;
				}
				if (request.OrderExtData != null)
				{
					rec.Ext = reply.OrderExtData = request.OrderExtData;
					rec.Ext.ID = rec.Ext.OrderID = rec.Order.ID;
				}
				if (rec.Order.Pit)
				{
					cmd.State = CommandState.Sent;
					rec.Pending = cmd;
					rec.PendingVersion = version;
				}
				else
					Apply(rec, cmd, version, reply);
			}
			SendOrderUpdate(rec, new ClientResponse { Order = reply }, conn);
			if (failure == null && !rec.Order.Pit)
				Follow(rec, cmd, conn);
		}

		// Executes a Modify or Cancel: the new version is in force, or the order is cancelled.
		void Apply(OrderRec rec, OrderCommand cmd, OrderVersion version, OrderRequest reply)
		{
			cmd.State = CommandState.Executed;
			if (cmd.Type == CommandType.Modify)
			{
				rec.Version = reply.Version = version;
				rec.Versions.Add(version);
				rec.Triggered = false;
			}
			else
				reply.State = AddState(rec, OrderState.Cancelled, cmd.ResultComments);
		}

		void Follow(OrderRec rec, OrderCommand cmd, Conn origin)
		{
			if (cmd.Type == CommandType.Modify)
				TryFill(rec, origin);
			else
				AfterFinal(rec, origin);
		}

		// AcceptCommand / RejectCommand on a trader's pending command.
		void OnBrokerCommand(Conn conn, OrderRec rec, OrderCommand cmd)
		{
			var pending = rec.Pending;
			if (pending == null || pending.ID != cmd.ID)
			{
				Error(conn, "no pending command " + cmd.ID);
				return;
			}
			rec.Pending = null;
			pending.ResultComments = cmd.ResultComments;
			pending.ResultTimestamp = DateTime.UtcNow;
			var reply = new OrderRequest { Command = pending };
			bool apply = cmd.State == CommandState.Executed && !rec.Final;
			if (apply)
				Apply(rec, pending, rec.PendingVersion, reply);
			else
			{
				pending.State = CommandState.Failed;
				if (rec.Final && cmd.State == CommandState.Executed) pending.ResultComments = "order is not active";
			}
			SendOrderUpdate(rec, new ClientResponse { Order = reply }, conn);
			if (apply && pending.Type == CommandType.Cancel)
				AfterFinal(rec, conn);
		}

		// AcceptOrder / RejectOrder / CompleteOrder.
		void OnBrokerState(Conn conn, State state)
		{
			var rec = Find(conn, state.OrderID);
			if (rec == null) return;
			if (rec.Final || state.NewState != OrderState.Accepted && state.NewState != OrderState.Rejected && state.NewState != OrderState.Completed)
			{
				Error(conn, rec.Final ? "order is not active" : "state " + state.NewState + " not allowed");
				return;
			}
			SendOrderUpdate(rec, new ClientResponse { Order = new OrderRequest { State = AddState(rec, state.NewState, state.Comments) } }, conn);
			if (rec.Final)
				AfterFinal(rec, conn);
		}

		// AddFill: a fill like an exchange fill. Pit orders are completed by the broker, other orders when fully filled.
		void OnAddFill(Conn conn, Fill fill)
		{
			var rec = Find(conn, fill.OrderID);
			if (rec == null) return;
			if (rec.Final || fill.Quantity <= 0)
			{
				Error(conn, rec.Final ? "order is not active" : "invalid fill quantity");
				return;
			}
			var o = rec.Order;
			int contractID = fill.ContractID != 0 ? fill.ContractID : o.ContractID;
			if (!m_Markets.ContainsKey(contractID))
			{
				Error(conn, "unknown contract " + contractID);
				return;
			}
			var leg = o.CustomCompound != null ? o.CustomCompound.Legs.Find(l => l.ContractID == contractID) : null;
			int direction = rec.Children != null ? 0 : (Tools.IsBuySide(o.Side) ? 1 : -1) * (leg != null ? LegSign(leg) : 1);
			var added = NewFill(rec, contractID, fill.Quantity, fill.Price, direction);
			added.Comments = fill.Comments;
			if (fill.Timestamp != default(DateTime)) added.Timestamp = fill.Timestamp;
			added.FillType = fill.FillType;
			rec.Filled += fill.Quantity;
			bool done = !o.Pit && rec.Filled >= rec.Version.Quantity;
			SendFill(rec, added, done ? AddState(rec, OrderState.Completed, null) : null, conn);
			if (done)
				AfterFinal(rec, conn);
		}

		// CancelFill: the fill turns inactive, its position and cash effect disappears.
		void OnCancelFill(Conn conn, Fill fill)
		{
			var rec = Find(conn, fill.OrderID);
			if (rec == null) return;
			var stored = rec.Fills.Find(f => f.ID == fill.ID);
			if (stored == null || !stored.Active)
			{
				Error(conn, "unknown fill " + fill.ID);
				return;
			}
			stored.Active = false;
			if (stored.ContractID == rec.Order.ContractID)
				rec.Filled -= stored.Quantity;
			SendFill(rec, stored, null, conn);
		}

		#endregion
	}
}
