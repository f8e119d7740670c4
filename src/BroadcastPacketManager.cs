using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Keeps one TCP link to the broadcast server (one JSON object a line), reconnecting every second
/// while it is down. It subscribes to its check-connection address, to the account address of the
/// logged-in account and to the game it is connected to, again after each reconnect. Received
/// contents wait, by type, until they are popped. The link is read on a background thread; every
/// other member is called from the game's thread.
/// </summary>
public class BroadcastPacketManager {
	private const string AccountAddressPrefix = "com.welsarex.tienlen.account/";
	private const string GameAddressPrefix = "com.welsarex.tienlen.game/";

	private static BroadcastPacketManager instance;
	public static BroadcastPacketManager Instance {
		get {
			if (instance == null) {
				instance = new BroadcastPacketManager();
			}
			return instance;
		}
	}

	private class Packet {
		public string Address;
		public PsonObject Content;
	}

	// Guards everything below, which the reading thread shares.
	private readonly object sync = new object();
	private TcpClient client;
	private StreamWriter writer;
	private readonly string checkConnectionAddress;
	private long accountId;
	private string gameAddress;
	private Dictionary<string, List<Packet>> packets = new Dictionary<string, List<Packet>>();
	private List<string> logLines = new List<string>();

	private BroadcastPacketManager() {
		checkConnectionAddress = "com.welsarex.tienlen.checkconnection/" + CheckConnection.Identifier;
		Thread thread = new Thread(Run);
		thread.IsBackground = true;
		thread.Name = "BroadcastPacketManager";
		thread.Start();
	}

	public bool IsConnected {
		get {
			Refresh();
			lock (sync) {
				return client != null;
			}
		}
	}

	public void Send(string type, string address, string content) {
		Refresh();
		// Raw line breaks in JSON are only whitespace, and one packet must stay on one line.
		content = content.Replace('\r', ' ').Replace('\n', ' ');
		Pson pson = new Pson();
		lock (sync) {
			Write("{\"op\":\"send\",\"type\":" + pson.Encode(type) + ",\"address\":" + pson.Encode(address) + ",\"content\":" + content + "}");
		}
	}

	/// <summary>
	/// Sends to the game this manager is connected to; nothing goes out without one.
	/// </summary>
	public void SendToGame(string type, string content) {
		string address;
		lock (sync) {
			address = gameAddress;
		}
		if (address != null) {
			Send(type, address, content);
		}
	}

	/// <summary>
	/// The contents of the packets of that type received since the last pop, oldest first.
	/// </summary>
	public List<PsonObject> PopPackets(string type) {
		Refresh();
		List<PsonObject> contents = new List<PsonObject>();
		lock (sync) {
			List<Packet> list;
			if (packets.TryGetValue(type, out list)) {
				packets.Remove(type);
				foreach (Packet packet in list) {
					contents.Add(packet.Content);
				}
			}
		}
		return contents;
	}

	/// <summary>
	/// Moves to the address of that game and gives CurrentNetworkGameState a state for it: with
	/// sequence 0 a new game hosted by the local player, to be sent; with -1 an empty state that
	/// waits for the real one.
	/// </summary>
	public void ConnectGame(long gameId, long sequenceId = 0) {
		Refresh();
		SetGameAddress(GameAddressPrefix + gameId);

		NetworkGameState state = new NetworkGameState();
		state.GameId = gameId;
		state.SequenceId = sequenceId;
		if (sequenceId == 0) {
			long id = VALRIVIAAccountSettings.Id;
			state.PlayerIds.Add(id);
			state.PlayerSeatOrdering.Add(id);
			state.PlayerUserNameMap[id] = VALRIVIAAccountSettings.UserName;
			state.AccountGamePresence[id] = WaitingRoomPlayerState.Ready;
			state.CurrentPlayerId = id;
		}
		CurrentNetworkGameState.SetState(state, sequenceId == 0);
	}

	/// <summary>
	/// Leaves the address of the game; its packets not popped yet are dropped.
	/// </summary>
	public void LeaveGame() {
		SetGameAddress(null);
	}

	/// <summary>
	/// Drops the link, the game (its state when the next scene starts) and every packet not popped
	/// yet. The link comes back by itself a second later, subscribed again to the check-connection
	/// address and to the account then logged in.
	/// </summary>
	public void Disconnect() {
		Refresh();
		lock (sync) {
			gameAddress = null;
			packets.Clear();
			Close();
		}
		CurrentNetworkGameState.DropStateOnLoad = true;
		Debug.Log("Broadcast disconnected");
	}

	private void SetGameAddress(string address) {
		lock (sync) {
			if (gameAddress == address) {
				return;
			}
			if (gameAddress != null) {
				Write(Operation("unsubscribe", gameAddress));
				foreach (List<Packet> list in packets.Values) {
					list.RemoveAll(packet => packet.Address == gameAddress);
				}
			}
			gameAddress = address;
			if (gameAddress != null) {
				Write(Operation("subscribe", gameAddress));
			}
		}
	}

	/// <summary>
	/// Follows the logged-in account and prints what the reading thread had to say.
	/// </summary>
	private void Refresh() {
		long id = VALRIVIAAccountSettings.Id;
		List<string> lines;
		lock (sync) {
			if (id != accountId) {
				if (accountId != 0) {
					Write(Operation("unsubscribe", AccountAddressPrefix + accountId));
				}
				accountId = id;
				if (accountId != 0) {
					Write(Operation("subscribe", AccountAddressPrefix + accountId));
				}
			}
			lines = logLines;
			logLines = new List<string>();
		}
		foreach (string line in lines) {
			Debug.Log(line);
		}
	}

	private void Run() {
		bool wasConnected = false;
		while (true) {
			TcpClient tcp = new TcpClient();
			try {
				tcp.Connect(VALRIVIAConstants.BaseUri.Host, VALRIVIAConstants.BroadcastPort);
				StreamReader reader = new StreamReader(tcp.GetStream(), new UTF8Encoding(false));
				lock (sync) {
					client = tcp;
					writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false));
					Write(Operation("subscribe", checkConnectionAddress));
					if (accountId != 0) {
						Write(Operation("subscribe", AccountAddressPrefix + accountId));
					}
					if (gameAddress != null) {
						Write(Operation("subscribe", gameAddress));
					}
					logLines.Add("Broadcast connected");
				}
				wasConnected = true;
				string line;
				while ((line = reader.ReadLine()) != null) {
					Receive(line);
				}
			} catch (Exception) {
				// Refused or broken; tried again below.
			}
			lock (sync) {
				if (client == tcp) {
					Close();
				}
				if (wasConnected) {
					logLines.Add("Broadcast link down");
				}
			}
			wasConnected = false;
			tcp.Close();
			Thread.Sleep(1000);
		}
	}

	private void Receive(string line) {
		if (line.Trim().Length == 0) {
			return;
		}
		try {
			PsonObject packet = new Pson().Decode(line);
			string type = packet["type"].StringValue;
			Packet received = new Packet();
			received.Address = packet["address"].StringValue;
			received.Content = packet["content"];
			lock (sync) {
				List<Packet> list;
				if (!packets.TryGetValue(type, out list)) {
					list = new List<Packet>();
					packets[type] = list;
				}
				list.Add(received);
			}
		} catch (Exception ex) {
			lock (sync) {
				logLines.Add("Broadcast packet not read: " + ex.Message);
			}
		}
	}

	private static string Operation(string op, string address) {
		Pson pson = new Pson();
		return "{\"op\":" + pson.Encode(op) + ",\"address\":" + pson.Encode(address) + "}";
	}

	// Call with sync held. Without a link the line is dropped; a failed write drops the link.
	private void Write(string line) {
		if (writer == null) {
			return;
		}
		try {
			writer.Write(line + "\n");
			writer.Flush();
		} catch (Exception) {
			Close();
		}
	}

	// Call with sync held.
	private void Close() {
		if (client != null) {
			client.Close();
		}
		client = null;
		writer = null;
	}
}
