// Stands in for the game's web services and broadcast packet server. This file: the broadcast
// packet server, TCP on localhost, one JSON object a line each way.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TienLen.Server {

public sealed partial class StubServer {
	sealed class BroadcastClient {
		public readonly TcpClient Tcp;
		public readonly HashSet<string> Addresses = new HashSet<string>();

		public BroadcastClient(TcpClient tcp) {
			Tcp = tcp;
		}

		// Writes of one client never interleave; a failed write drops the connection.
		public void Write(byte[] line) {
			lock (this) {
				try {
					Tcp.GetStream().Write(line);
				} catch (Exception) {
					Tcp.Close();
				}
			}
		}
	}

	readonly List<BroadcastClient> clients = new List<BroadcastClient>();
	readonly Dictionary<string, HashSet<BroadcastClient>> subscribers = new Dictionary<string, HashSet<BroadcastClient>>();

	void ServeBroadcast(TcpClient tcp) {
		BroadcastClient client = new BroadcastClient(tcp);
		lock (gate) clients.Add(client);
		try {
			StreamReader reader = new StreamReader(tcp.GetStream(), new UTF8Encoding(false));
			string line;
			while ((line = reader.ReadLine()) != null) {
				if (line.Trim().Length > 0) Receive(client, line);
			}
		} catch (Exception) {
			// The connection broke.
		} finally {
			lock (gate) {
				foreach (string address in client.Addresses) Unsubscribe(client, address);
				client.Addresses.Clear();
				clients.Remove(client);
			}
			tcp.Close();
		}
	}

	void Unsubscribe(BroadcastClient client, string address) {
		HashSet<BroadcastClient> set;
		if (subscribers.TryGetValue(address, out set)) {
			set.Remove(client);
			if (set.Count == 0) subscribers.Remove(address);
		}
	}

	static string Text(JsonNode node) {
		if (node == null) return "";
		return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
	}

	void Receive(BroadcastClient client, string line) {
		JsonObject packet;
		try {
			packet = JsonNode.Parse(line) as JsonObject;
		} catch (JsonException) {
			packet = null;
		}
		if (packet == null) {
			Refuse("broadcast", "Not a JSON object.");
			return;
		}
		string op = Text(packet["op"]), address = Text(packet["address"]);
		if (address.Length == 0) {
			Refuse("broadcast " + op, "Address is empty.");
		} else if (op == "subscribe") {
			lock (gate) {
				HashSet<BroadcastClient> set;
				if (!subscribers.TryGetValue(address, out set)) subscribers[address] = set = new HashSet<BroadcastClient>();
				set.Add(client);
				client.Addresses.Add(address);
			}
		} else if (op == "unsubscribe") {
			lock (gate) {
				Unsubscribe(client, address);
				client.Addresses.Remove(address);
			}
		} else if (op == "send") {
			string type = Text(packet["type"]);
			JsonNode content;
			packet.Remove("content", out content);
			List<BroadcastClient> receivers;
			lock (gate) {
				if (type == "gameState") StoreGameState(address, content);
				HashSet<BroadcastClient> set;
				receivers = subscribers.TryGetValue(address, out set) ? new List<BroadcastClient>(set) : new List<BroadcastClient>();
			}
			JsonObject output = new JsonObject { ["type"] = type, ["address"] = address, ["content"] = content };
			byte[] bytes = Encoding.UTF8.GetBytes(output.ToJsonString(Json) + "\n");
			foreach (BroadcastClient receiver in receivers) receiver.Write(bytes);
		} else {
			Refuse("broadcast", "Unknown op \"" + op + "\".");
		}
	}

	// A game state with a higher sequence than the stored one becomes the stored state.
	void StoreGameState(string address, JsonNode content) {
		long id, sequenceId;
		Game game;
		if (!address.StartsWith(GameAddress) || !long.TryParse(address.Substring(GameAddress.Length), out id) || !games.TryGetValue(id, out game)) return;
		JsonObject state = content as JsonObject;
		if (state == null || !long.TryParse(Text(state["sequenceId"]), out sequenceId) || sequenceId <= game.SequenceId) return;
		game.State = state.ToJsonString(Json);
		game.SequenceId = sequenceId;
	}
}
}
