// Stand-in for the trading server, for development and tests, not the real server.
// Command line: StandInServer.exe <port> [dataFile]; it runs until Ctrl+C or until stdin closes.
using System;
using System.Threading;

namespace StandIn
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: StandInServer.exe <port> [dataFile]");
				return 2;
			}
			using (var server = new Server(args.Length > 1 ? args[1] : Server.DefaultDataFile))
			{
				server.Start(port);
				Console.WriteLine("listening on 127.0.0.1:{0}", server.Port);
				var quit = new ManualResetEvent(false);
				Console.CancelKeyPress += (sender, e) =>
				{
					e.Cancel = true;
					quit.Set();
				};
				new Thread(() =>
				{
					while (Console.In.ReadLine() != null) { }
					quit.Set();
				}) { IsBackground = true }.Start();
				quit.WaitOne();
			}
			return 0;
		}
	}
}
