// Stands in for the game's web services and broadcast packet server. This file: the command line.
using System;
using System.Net.Sockets;
using System.Threading;

namespace TienLen.Server {

public static class ServerProgram {
	const string Usage = "Usage: TienLen.Server [--port 8642] [--broadcast-port 8643] [--required-version 1]";

	public static int Main(string[] args) {
		int port = 8642, broadcastPort = 8643, requiredVersion = 1;
		try {
			for (int i = 0; i < args.Length; i++) {
				switch (args[i]) {
					case "--port": port = int.Parse(args[++i]); break;
					case "--broadcast-port": broadcastPort = int.Parse(args[++i]); break;
					case "--required-version": requiredVersion = int.Parse(args[++i]); break;
					default: throw new FormatException();
				}
			}
		} catch (Exception) {
			Console.Error.WriteLine(Usage);
			return 2;
		}
		try {
			StubServer.Start(port, broadcastPort, requiredVersion, Console.Out);
		} catch (SocketException ex) {
			Console.Error.WriteLine("Cannot listen: " + ex.Message);
			return 1;
		}
		// Runs until stopped; reads nothing from stdin, so it can run as a background job.
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
}
}
