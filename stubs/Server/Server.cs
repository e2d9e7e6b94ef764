// Stand-in for the trading server, for development and tests, not the real server.
// It listens on a loopback port, performs the logon handshake, answers the client's requests from its
// data file and from the requests, and runs a plain price engine.
// This file: listener, connections, logon, keep-alive, dispatch, messaging and allocation blocks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using TORLAFEN;
using TORLAFEN.CommLib;
using TORLAFEN.Data;
using TORLAFEN.HashTools;
using TORLAFEN.Protocol;

namespace StandIn
{
	public partial class Server : IDisposable
	{
		const int KeepAlivePeriod = 30000;

		readonly object m_Lock = new object();
		readonly DataFile m_Data;
		readonly RSACryptoServiceProvider m_Rsa = new RSACryptoServiceProvider(1024);
		readonly List<Conn> m_Conns = new List<Conn>();
		readonly List<ChatMessage> m_Chat = new List<ChatMessage>();
		readonly List<NewsMessage> m_News = new List<NewsMessage>();
		readonly Dictionary<int, UserAllocationBlockList> m_Blocks = new Dictionary<int, UserAllocationBlockList>();
		TcpListener m_Listener;
		Thread m_Acceptor;
		Timer m_PriceTimer;
		Timer m_KeepAliveTimer;
		bool m_Stopped;
		int m_TickInterval = 1000;
		int m_SessionID;

		public static string DefaultDataFile
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml"); }
		}

		public Server(string dataFile)
		{
			m_Data = DataFile.Load(dataFile);
			LoadContracts();
		}

		public int Port { get; private set; }

		// Milliseconds between price steps; 0 freezes prices (Tick() still makes a step).
		public int TickInterval
		{
			get { return m_TickInterval; }
			set
			{
				lock (m_Lock)
				{
					m_TickInterval = Math.Max(0, value);
					if (m_PriceTimer != null && !m_Stopped)
						m_PriceTimer.Change(m_TickInterval > 0 ? m_TickInterval : Timeout.Infinite, m_TickInterval > 0 ? m_TickInterval : Timeout.Infinite);
				}
			}
		}

		public void Start(int port)
		{
			m_Listener = new TcpListener(IPAddress.Loopback, port);
			m_Listener.Start();
			Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
			m_Acceptor = new Thread(AcceptLoop) { IsBackground = true, Name = "StandIn accept" };
			m_Acceptor.Start();
			m_KeepAliveTimer = new Timer(KeepAlive, null, KeepAlivePeriod, KeepAlivePeriod);
			m_PriceTimer = new Timer(state => Tick(), null, Timeout.Infinite, Timeout.Infinite);
			TickInterval = m_TickInterval;
		}

		public void Stop()
		{
			Conn[] conns;
			lock (m_Lock)
			{
				if (m_Stopped) return;
				m_Stopped = true;
				conns = m_Conns.ToArray();
				if (m_PriceTimer != null) m_PriceTimer.Dispose();
				if (m_KeepAliveTimer != null) m_KeepAliveTimer.Dispose();
			}
			// closes the listening socket itself: TcpListener.Stop would leave a fresh unbound socket behind
			if (m_Listener != null) m_Listener.Server.Close();
			if (m_Acceptor != null) m_Acceptor.Join();
			foreach (var conn in conns)
				conn.Client.Stop();
		}

		public void Dispose()
		{
			Stop();
		}

		// Closes every client connection; the clients see an unexpected disconnect.
		public void DropConnections()
		{
			Conn[] conns;
			lock (m_Lock)
				conns = m_Conns.ToArray();
			foreach (var conn in conns)
				conn.Client.Stop();
		}

		class Conn
		{
			public ProtoClient<ClientRequest, ClientResponse> Client;
			public UserDef User;		// set once the logon succeeded
			public LoggedUserSession Logged;
			public readonly HashSet<int> Quotes = new HashSet<int>();	// contract IDs
			public readonly HashSet<int> Doms = new HashSet<int>();
			public readonly Dictionary<int, Sub> Subs = new Dictionary<int, Sub>();	// by SubscriptionID

			public void Send(ClientResponse response)
			{
				Client.WriteSync(response);
			}
		}

		#region Connections

		void AcceptLoop()
		{
			while (true)
			{
				Socket sock;
				try
				{
					sock = m_Listener.AcceptSocket();
				}
				catch
				{
					return;
				}
				lock (m_Lock)
				{
					if (m_Stopped)
					{
						sock.Close();
						return;
					}
					try
					{
						var conn = new Conn { Client = new ProtoClient<ClientRequest, ClientResponse>(sock) };
						conn.Client.OnNewMessage += (client, request) => OnRequest(conn, request);
						conn.Client.OnDisconnected += (client, ex) => OnDisconnected(conn);
						m_Conns.Add(conn);
						conn.Client.StartSync();
						var key = m_Rsa.ExportParameters(false);
						conn.Send(new ClientResponse { Challenge = new AuthChallenge { ServerVersion = "StandIn 1.0", PublicKeyM = key.Modulus, PublicKeyE = key.Exponent } });
					}
					catch (Exception ex)
					{
						Report("accept", ex);
						sock.Close();
					}
				}
			}
		}

		void OnDisconnected(Conn conn)
		{
			lock (m_Lock)
			{
				if (!m_Conns.Remove(conn)) return;
				if (conn.User != null && !m_Stopped && Sessions(conn.User).Count == 0)
					SendStatus(conn.User, false);
			}
		}

		void KeepAlive(object state)
		{
			Conn[] conns;
			lock (m_Lock)
			{
				if (m_Stopped) return;
				conns = m_Conns.ToArray();
			}
			foreach (var conn in conns)
			{
				conn.Client.WriteKeepAliveSync();
				if (conn.Client.CheckTimeout())
					conn.Client.Close("timeout");
			}
		}

		List<Conn> Sessions(UserDef user)
		{
			return m_Conns.FindAll(c => c.User == user);
		}

		void SendStatus(UserDef user, bool online)
		{
			foreach (var conn in m_Conns.ToArray())
				if (conn.User != null && conn.User != user)
					conn.Send(new ClientResponse { UserStatus = Status(user, online) });
		}

		UserStatus Status(UserDef user, bool online)
		{
			return new UserStatus { UserID = user.ID, Name = user.Name, Online = online };
		}

		// A defect of the stand-in shows on the console.
		static void Report(string what, Exception ex)
		{
			Console.Error.WriteLine("StandIn: {0}: {1}", what, ex);
		}

		static void Error(Conn conn, string message, int userID = 0)
		{
			conn.Send(new ClientResponse { Error = new Error { Message = message, UserID = userID } });
		}

		#endregion

		#region Logon

		void Logon(Conn conn, AuthResponse auth)
		{
			var aes = Aes.Create();
			aes.Key = m_Rsa.Decrypt(auth.EncryptedKey, false);
			aes.IV = auth.IV;
			conn.Client.SetCryptoProvider(aes);
			var logon = Serializer.Deserialize<LogonRequest>(Tools.RSAChunkDecrypt(m_Rsa, auth.EncryptedChunks));
			var user = m_Data.Users.Find(u => u.Name == logon.UserName);
			string uuid = logon.UUID ?? TORLAFEN.Data.UUID.TORLAFEN;
			FailReason reason = FailReason.None;
			if (user == null || user.Password != logon.Password)
				reason = FailReason.InvalidUserOrPassword;
			else if (!user.Active || user.Expiration != default(DateTime) && user.Expiration < DateTime.UtcNow)
				reason = FailReason.UserDisabled;
			else if (!user.MayUse(uuid))
				reason = FailReason.SoftwareNotPermitted;
			if (reason != FailReason.None)
			{
				conn.Send(new ClientResponse { InitializationResponse = new APIData { LoginStatus = reason } });
				conn.Client.Stop();
				return;
			}
			var cert = new Certificate(logon.ClientVersion ?? "");
			var now = DateTime.UtcNow;
			conn.Logged = new LoggedUserSession { UserId = user.ID, ApplicationName = cert.AppTitle, LoginTime = now, Host = conn.Client.Host, SessionCode = (++m_SessionID).ToString() };
			bool first = Sessions(user).Count == 0;
			conn.User = user;
			conn.Send(new ClientResponse { InitializationResponse = InitialData(conn) });
			if (first)
				SendStatus(user, true);
		}

		APIData InitialData(Conn conn)
		{
			var me = conn.User;
			var today = DateTime.UtcNow.Date;
			var orders = m_Orders.Values.Where(o => Sees(me, o)).ToList();
			var accounts = m_Data.Accounts.Where(a => me.HasAccount(a.ID)).ToList();
			var sessions = Sessions(me);
			sessions.Remove(conn);
			sessions.Insert(0, conn);
			UserAllocationBlockList blocks;
			if (!m_Blocks.TryGetValue(me.ID, out blocks))
				blocks = new UserAllocationBlockList { UserId = me.ID, Items = new List<AllocationBlockDesc>() };
			return new APIData
			{
				Exchanges = m_Data.Exchanges.ConvertAll(d => d.To<Exchange>()),
				Currencies = m_Data.Currencies.ConvertAll(d => d.To<Currency>()),
				ContractGroups = m_Data.ContractGroups.ConvertAll(d => d.To<ContractGroup>()),
				BaseContracts = m_Bases.Values.ToList(),
				Contracts = m_Markets.Values.Select(m => m.Contract).Where(c => c.ContractKind != ContractKind.Option && c.ContractKind != ContractKind.EquityOption).ToList(),
				Commissions = m_Data.BaseContracts.ConvertAll(b => new CommissionRecord { BaseContractID = b.ID, Type = CommissionType.Broker, Commissions = b.Commission, CurrencyID = b.Currency }),
				Accounts = accounts.ConvertAll(AccountEntity),
				Orders = orders.ConvertAll(o => o.Order),
				Fills = orders.SelectMany(o => o.Fills).ToList(),
				States = orders.SelectMany(o => o.States).ToList(),
				Versions = orders.SelectMany(o => o.Versions).ToList(),
				Commands = orders.SelectMany(o => o.Commands).ToList(),
				Positions = accounts.SelectMany(a => ContractsOf(a.ID).Select(c => CurrentPosition(a.ID, c))).ToList(),
				PrevPositions = accounts.SelectMany(a => a.Prev.Select(p => new Position { AccountID = a.ID, ContractID = p.Contract, Quantity = p.Quantity, Price = p.Price, Date = today })).ToList(),
				CashHistory = accounts.SelectMany(a => CurrenciesOf(a).Select(c => CurrentBalance(a.ID, c))).ToList(),
				Relations = m_Data.Users.Where(u => u != me).Select(u => Status(u, Sessions(u).Count > 0)).ToList(),
				ReadChannels = m_Data.Channels.Where(c => me.MayRead(c.ID)).Select(c => c.To<Channel>()).ToList(),
				WriteChannels = m_Data.Channels.Where(c => me.MayWrite(c.ID)).Select(c => c.To<Channel>()).ToList(),
				PitGroups = m_Data.PitGroups.ConvertAll(d => d.To<PitGroup>()),
				UserCategories = m_Data.Categories.ConvertAll(d => d.To<Category>()),
				ClearingHouses = m_Data.ClearingHouses.ConvertAll(d => d.To<ClearingHouse>()),
				UserProperties = m_Data.UserProperties.Where(p => p.User == me.ID).Select(p => new UserProperty { UserID = p.User, Name = p.Name, Value = p.Value }).ToList(),
				NewsMessages = m_News.Where(n => n.Timestamp.ToUniversalTime() >= today && me.MayRead(n.ChannelID)).ToList(),
				ChatMessages = m_Chat.Where(c => c.Timestamp.ToUniversalTime() >= today && (c.FromUserID == me.ID || c.ToUserID == me.ID)).ToList(),
				Traders = m_Data.Users.ConvertAll(u => new Trader { ID = u.ID, Name = u.Name }),
				Margins = m_Data.BaseContracts.ConvertAll(b => new Margin { BaseContractID = b.ID, Initial = b.Initial, Maintenance = b.Maintenance }),
				AllocBlocks = orders.Where(o => o.Block != null).Select(o => o.Block).ToList(),
				OrderExtData = orders.Where(o => o.Ext != null).Select(o => o.Ext).ToList(),
				OrderLinks = orders.Where(o => o.Link != null).Select(o => o.Link).ToList(),
				OCOOrderLinks = orders.Where(o => o.Oco != null).Select(o => o.Oco).ToList(),
				CurrencyRates = m_Data.Currencies.ConvertAll(c => new CurrencyRate { CurrencyID = c.ID, Date = today, Rate = c.Rate }),
				Routes = m_Data.Routes.ConvertAll(d => d.To<Route>()),
				AllocationBlocks = blocks,
				LoggedUserClients = sessions.ConvertAll(c => c.Logged),
				SpanMargins = accounts.ConvertAll(a => SpanMargin(a.ID)),
				CompoundPositionGroups = m_Groups.Where(g => me.HasAccount(g.AccountID)).ToList(),
				LoginStatus = FailReason.None
			};
		}

		static Account AccountEntity(AccountDef a)
		{
			return new Account { ID = a.ID, Name = a.Name, ClearingHouseID = a.ClearingHouse, Type = a.Type, TraderID = a.Trader, ParentID = a.Parent };
		}

		#endregion

		#region Requests

		void OnRequest(Conn conn, ClientRequest request)
		{
			lock (m_Lock)
			{
				if (m_Stopped) return;
				if (conn.User == null)
				{
					// nothing but the AuthResponse is read before the logon completes
					try
					{
						if (request.AuthResponse != null && conn.Logged == null)
							Logon(conn, request.AuthResponse);
					}
					catch (Exception ex)
					{
						Report("logon", ex);
						conn.Client.Close("logon failed: " + ex.Message);
					}
					return;
				}
				try
				{
					Dispatch(conn, request);
				}
				catch (Exception ex)
				{
					Report("request", ex);
					Error(conn, "server error: " + ex.Message);
				}
			}
		}

		void Dispatch(Conn conn, ClientRequest request)
		{
			bool served = false;
			if (request.Order != null)
			{
				OnOrder(conn, request.Order);
				served = true;
			}
			if (request.Price != null)
			{
				OnPrice(conn, request.Price);
				served = true;
			}
			if (request.Message != null)
			{
				if (request.Message.ChatMessage != null) OnChat(conn, request.Message.ChatMessage);
				if (request.Message.NewsMessage != null) OnNews(conn, request.Message.NewsMessage);
				served = true;
			}
			if (request.Contracts != null)
			{
				OnContracts(conn, request.Contracts);
				served = true;
			}
			if (request.LoadOsmAlgo != null)
			{
				conn.Send(new ClientResponse { OsmAlgoList = new OsmAlgoList { XmlString = m_Data.Algos != null ? m_Data.Algos.OuterXml : "<Algos />" } });
				served = true;
			}
			if (request.AllocationBlocks != null)
			{
				OnAllocationBlocks(conn, request.AllocationBlocks);
				served = true;
			}
			if (!served)
				Error(conn, "request not served by the stand-in server");
		}

		#endregion

		#region Messaging and allocation blocks

		void OnChat(Conn conn, ChatMessage message)
		{
			message.FromUserID = conn.User.ID;
			var target = m_Data.Users.Find(u => u.ID == message.ToUserID);
			var sessions = target != null ? Sessions(target) : new List<Conn>();
			if (sessions.Count == 0)
			{
				message.Exception = target == null ? "unknown user " + message.ToUserID : target.Name + " is not connected";
				conn.Send(new ClientResponse { Message = new MessageRequest { ChatMessage = message } });
				return;
			}
			m_Chat.Add(message);
			foreach (var session in sessions)
				session.Send(new ClientResponse { Message = new MessageRequest { ChatMessage = message } });
		}

		void OnNews(Conn conn, NewsMessage message)
		{
			message.UserID = conn.User.ID;
			if (!conn.User.MayWrite(message.ChannelID) || !m_Data.Channels.Exists(c => c.ID == message.ChannelID))
			{
				Error(conn, "no write access to channel " + message.ChannelID, conn.User.ID);
				return;
			}
			m_News.Add(message);
			foreach (var reader in m_Conns.ToArray())
				if (reader.User != null && reader.User.MayRead(message.ChannelID))
					reader.Send(new ClientResponse { Message = new MessageRequest { NewsMessage = message } });
		}

		void OnAllocationBlocks(Conn conn, UserAllocationBlockList list)
		{
			var stored = new UserAllocationBlockList { UserId = conn.User.ID, Items = new List<AllocationBlockDesc>() };
			foreach (var block in list.Items ?? new List<AllocationBlockDesc>())
			{
				block.AllocationMap = (block.AllocationMap ?? new List<AllocationBlockItemDesc>()).FindAll(i => conn.User.HasAccount(i.AccountId));
				stored.Items.Add(block);
			}
			m_Blocks[conn.User.ID] = stored;
			foreach (var session in Sessions(conn.User))
				session.Send(new ClientResponse { AllocationBlocks = stored });
		}

		#endregion
	}
}
