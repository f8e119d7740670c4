// Stands in for the game's web services and broadcast packet server. This file: the command line.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace TienLen.Server {

public static class ServerProgram {
	const string Usage = "Usage: TienLen.Server [--port 8642] [--broadcast-port 8643] [--required-version 1] [--secret tienlen-secret]";

	public static int Main(string[] args) {
		int port = 8642, broadcastPort = 8643, requiredVersion = 1;
		string secret = "tienlen-secret";
		try {
			for (int i = 0; i < args.Length; i++) {
				switch (args[i]) {
					case "--port": port = int.Parse(args[++i]); break;
					case "--broadcast-port": broadcastPort = int.Parse(args[++i]); break;
					case "--required-version": requiredVersion = int.Parse(args[++i]); break;
					case "--secret": secret = args[++i]; break;
					default: throw new FormatException();
				}
			}
		} catch (Exception) {
			Console.Error.WriteLine(Usage);
			return 2;
		}
		StubServer server;
		try {
			server = StubServer.Start(port, broadcastPort, requiredVersion, Console.Out, secret);
		} catch (SocketException ex) {
			Console.Error.WriteLine("Cannot listen: " + ex.Message);
			return 1;
		}
		using (server) {
			// Runs until stdin closes; with stdin on /dev/null (started in the background) until killed.
			if (new FileInfo("/proc/self/fd/0").LinkTarget == "/dev/null") Thread.Sleep(Timeout.Infinite);
			while (Console.In.ReadLine() != null) { }
		}
		return 0;
	}
}
}
