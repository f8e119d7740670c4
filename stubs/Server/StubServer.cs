// Stands in for the game's web services and broadcast packet server: plain HTTP and TCP on
// localhost, all state in memory. This file: start-up, the HTTP side and the services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace TienLen.Server {

public sealed partial class StubServer : IDisposable {
	const string AccountAddress = "com.welsarex.tienlen.account/";
	const string GameAddress = "com.welsarex.tienlen.game/";
	static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	// Fields that the game's clients read from every answer of a service, refusals included.
	static readonly Dictionary<string, string> Defaults = new Dictionary<string, string> {
		["getAccountByEmail"] = "{\"exists\":false,\"isDeviceValidated\":false}",
		["getAccountById"] = "{\"exists\":false,\"isDeviceValidated\":false}",
		["getAccountGameData"] = "{\"hasGameData\":false}",
		["getFriends"] = "{\"friends\":{}}",
		["searchAccounts"] = "{\"accounts\":{}}",
		["createGameState"] = "{\"gameId\":0}",
	};

	sealed class Account {
		public long Id;
		public string Email, UserName;
		public readonly HashSet<string> Devices = new HashSet<string>();
		public readonly List<long> Friends = new List<long>();
	}

	sealed class Game {
		public string State;
		public long SequenceId;
	}

	sealed class Refusal : Exception {
		public Refusal(string message) : base(message) { }
	}

	readonly object gate = new object();
	readonly List<Account> accounts = new List<Account>();
	readonly Dictionary<long, Game> games = new Dictionary<long, Game>();
	readonly Dictionary<string, string> gameData = new Dictionary<string, string>();
	readonly Dictionary<string, KeyValuePair<long, string>> tokens = new Dictionary<string, KeyValuePair<long, string>>();
	readonly List<TcpListener> listeners = new List<TcpListener>();
	readonly Dictionary<string, Func<List<KeyValuePair<string, string>>, JsonObject, string>> services;
	readonly TextWriter log;
	readonly int requiredVersion;
	const string secret = "tienlen-secret";
	long nextGameId = 1;

	public int Port { get; private set; }
	public int BroadcastPort { get; private set; }
	public string BaseUri { get { return "http://localhost:" + Port + "/"; } }

	StubServer(int requiredVersion, TextWriter log) {
		this.requiredVersion = requiredVersion;
		this.log = log ?? TextWriter.Null;
		services = new Dictionary<string, Func<List<KeyValuePair<string, string>>, JsonObject, string>> {
			["createAccount"] = CreateAccount,
			["getAccountByEmail"] = GetAccountByEmail,
			["getAccountById"] = GetAccountById,
			["sendAccountDeviceValidationForEmail"] = SendValidation,
			["getAccountGameData"] = GetAccountGameData,
			["setAccountGameData"] = SetAccountGameData,
			["getFriends"] = GetFriends,
			["addFriend"] = AddFriend,
			["searchAccounts"] = SearchAccounts,
			["createGameState"] = CreateGameState,
			["getGameState"] = GetGameState,
		};
	}

	/// Starts both servers on localhost (port 0: any free port, see Port and BroadcastPort) and
	/// prints the ready line to log.
	public static StubServer Start(int port, int broadcastPort, int requiredVersion, TextWriter log) {
		StubServer server = new StubServer(requiredVersion, log);
		try {
			server.Port = server.Listen(port, server.ServeHttp);
			server.BroadcastPort = server.Listen(broadcastPort, server.ServeBroadcast);
		} catch {
			server.Dispose();
			throw;
		}
		server.Log("Server listening on " + server.BaseUri + " broadcast port " + server.BroadcastPort);
		return server;
	}

	public void Dispose() {
		lock (gate) {
			foreach (TcpListener listener in listeners) listener.Stop();
			listeners.Clear();
			foreach (BroadcastClient client in clients) client.Tcp.Close();
		}
	}

	void Log(string line) {
		lock (log) {
			log.WriteLine(line);
			log.Flush();
		}
	}

	void Refuse(string what, string message) {
		Log("Refused " + what + ": " + message);
	}

	// Listens on 127.0.0.1 and, when it can, on ::1 with the same port; returns the port.
	int Listen(int port, Action<TcpClient> serve) {
		TcpListener v4 = new TcpListener(IPAddress.Loopback, port);
		v4.Start();
		port = ((IPEndPoint)v4.LocalEndpoint).Port;
		Accept(v4, serve);
		try {
			TcpListener v6 = new TcpListener(IPAddress.IPv6Loopback, port);
			v6.Start();
			Accept(v6, serve);
		} catch (SocketException) {
		}
		return port;
	}

	void Accept(TcpListener listener, Action<TcpClient> serve) {
		lock (gate) listeners.Add(listener);
		new Thread(() => {
			try {
				while (true) {
					TcpClient client = listener.AcceptTcpClient();
					new Thread(() => serve(client)) { IsBackground = true }.Start();
				}
			} catch (Exception) {
				// The listener was stopped.
			}
		}) { IsBackground = true }.Start();
	}

	// One request a connection: request line, headers, a Content-Length body; then close.
	void ServeHttp(TcpClient client) {
		using (client) {
			try {
				NetworkStream stream = client.GetStream();
				stream.ReadTimeout = 30000;
				string request = ReadLine(stream);
				if (string.IsNullOrEmpty(request)) return;
				int length = 0;
				string line;
				while (!string.IsNullOrEmpty(line = ReadLine(stream))) {
					int colon = line.IndexOf(':');
					if (colon < 0) continue;
					string name = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim();
					if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) length = int.Parse(value);
					if (name.Equals("Expect", StringComparison.OrdinalIgnoreCase)) stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
				}
				// Only a Content-Length body is read. A chunked body, which HTTP/1.1 allows, is
				// not decoded here, so its length counts as zero.
				byte[] body = new byte[length];
				stream.ReadExactly(body);
				string[] parts = request.Split(' ');
				string target = parts.Length > 1 ? parts[1] : "/";
				int mark = target.IndexOf('?');
				string path = mark < 0 ? target : target.Substring(0, mark);
				string query = mark < 0 ? "" : target.Substring(mark + 1);
				string form = parts[0] == "GET" ? query : Encoding.UTF8.GetString(body);
				string type = "text/plain";
				string text;
				int status = 200;
				if (path == "/requiredVersion/tienLen") {
					text = requiredVersion.ToString();
				} else if (path == "/validateDevice") {
					text = ValidateDevice(Field(ParseForm(query), "token"));
					if (text != "Device validated.") {
						Refuse(path, text);
						status = 404;
					}
				} else if (path.StartsWith("/services/") && services.ContainsKey(path.Substring(10))) {
					text = Service(path, path.Substring(10), ParseForm(form));
					type = "application/json";
				} else {
					text = "Not found.";
					Refuse(path, text);
					status = 404;
				}
				byte[] content = Encoding.UTF8.GetBytes(text);
				string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + type
					+ "; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
				stream.Write(Encoding.ASCII.GetBytes(head));
				stream.Write(content);
			} catch (Exception) {
				// A broken or malformed request is dropped.
			}
		}
	}

	static string ReadLine(Stream stream) {
		List<byte> bytes = new List<byte>();
		int b;
		while ((b = stream.ReadByte()) >= 0 && b != '\n') bytes.Add((byte)b);
		if (b < 0 && bytes.Count == 0) return null;
		return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
	}

	static List<KeyValuePair<string, string>> ParseForm(string text) {
		List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
			int eq = pair.IndexOf('=');
			string name = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
			fields.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(name), WebUtility.UrlDecode(value)));
		}
		return fields;
	}

	static string Field(List<KeyValuePair<string, string>> fields, string name) {
		foreach (KeyValuePair<string, string> field in fields) {
			if (field.Key == name) return field.Value;
		}
		return "";
	}

	static string Required(List<KeyValuePair<string, string>> fields, string name, string emptyMessage) {
		string value = Field(fields, name).Trim();
		if (value.Length == 0) throw new Refusal(emptyMessage);
		return value;
	}

	static long Number(List<KeyValuePair<string, string>> fields, string name, string badMessage) {
		long value;
		if (!long.TryParse(Field(fields, name).Trim(), out value)) throw new Refusal(badMessage);
		return value;
	}

	// The JSON answer of a service: success, message, then the service's fields.
	string Service(string path, string name, List<KeyValuePair<string, string>> fields) {
		string defaults;
		JsonObject answer = Defaults.TryGetValue(name, out defaults) ? (JsonObject)JsonNode.Parse(defaults) : new JsonObject();
		string message;
		bool success = true;
		try {
			CheckHash(fields);
			lock (gate) message = services[name](fields, answer);
		} catch (Refusal refusal) {
			success = false;
			message = refusal.Message;
			Refuse(path, message);
			answer = Defaults.TryGetValue(name, out defaults) ? (JsonObject)JsonNode.Parse(defaults) : new JsonObject();
		}
		answer.Insert(0, "success", success);
		answer.Insert(1, "message", message);
		return answer.ToJsonString(Json);
	}

	// A hash, when posted, is the SHA-1 of the other values in order followed by the secret.
	void CheckHash(List<KeyValuePair<string, string>> fields) {
		string hash = null;
		StringBuilder values = new StringBuilder();
		foreach (KeyValuePair<string, string> field in fields) {
			if (field.Key == "hash") hash = field.Value;
			else values.Append(field.Value);
		}
		if (hash == null) return;
		values.Append(secret);
		if (hash != Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(values.ToString())))) throw new Refusal("Invalid hash.");
	}

	Account FindById(long id) {
		return id >= 1 && id <= accounts.Count ? accounts[(int)id - 1] : null;
	}

	Account FindByEmail(string email) {
		return accounts.Find(account => account.Email.Equals(email, StringComparison.OrdinalIgnoreCase));
	}

	Account KnownAccount(List<KeyValuePair<string, string>> fields, string name) {
		Account account = FindById(Number(fields, name, "Account id is not a number."));
		if (account == null) throw new Refusal("Unknown account.");
		return account;
	}

	static JsonObject AccountJson(Account account) {
		return new JsonObject { ["id"] = account.Id, ["userName"] = account.UserName, ["email"] = account.Email };
	}

	string CreateAccount(List<KeyValuePair<string, string>> fields, JsonObject answer) {
		string email = Required(fields, "email", "E-mail is empty.");
		string userName = Required(fields, "userName", "User name is empty.");
		string deviceId = Field(fields, "deviceId");
		if (FindByEmail(email) != null) throw new Refusal("E-mail is already taken.");
		if (accounts.Exists(a => a.UserName.Equals(userName, StringComparison.OrdinalIgnoreCase))) throw new Refusal("User name is already taken.");
		Account account = new Account { Id = accounts.Count + 1, Email = email, UserName = userName };
		if (deviceId.Length > 0) account.Devices.Add(deviceId);
		accounts.Add(account);
		answer["account"] = AccountJson(account);
		return "Account created.";
	}

	string GetAccountByEmail(List<KeyValuePair<string, string>> fields, JsonObject answer) {
		Account account = FindByEmail(Required(fields, "email", "E-mail is empty."));
		if (account == null) return "No account has this e-mail.";
		answer["exists"] = true;
		answer["isDeviceValidated"] = account.Devices.Contains(Field(fields, "deviceId"));
		answer["account"] = AccountJson(account);
		return "Account found.";
	}

	string GetAccountById(List<KeyValuePair<string, string>> fields, JsonObject answer) {
		Account account = FindById(Number(fields, "accountId", "Account id is not a number."));
		if (account == null) return "No account has this id.";
		answer["exists"] = true;
		answer["account"] = AccountJson(account);
		return "Account found.";
	}

	string SendValidation(List<KeyValuePair<string, string>> fields, JsonObject answer) {
		Account account = FindByEmail(Required(fields, "email", "E-mail is empty."));
		string deviceId = Required(fields, "deviceId", "Device id is empty.");
		if (account == null) throw new Refusal("No account has this e-mail.");
		string token = Guid.NewGuid().ToString("N");
		tokens[token] = new KeyValuePair<long, string>(account.Id, deviceId);
		Log("Validation mail to " + account.Email + ": " + BaseUri + "validateDevice?token=" + token);
		return "Validation mail sent.";
	}

	string ValidateDevice(string token) {
		lock (gate) {
			KeyValuePair<long, string> device;
			if (!tokens.TryGetValue(token, out device)) return "Unknown token.";
			FindById(device.Key).Devices.Add(device.Value);
			return "Device validated.";
		}
	}

	string GetAccountGameData(List<KeyValuePair<string, string>> fields, JsonObject answer) {
		string data;
		if (gameData.TryGetValue(Required(fields, "id", "Id is empty."), out data)) {
			answer["hasGameData"] = true;
			answer["data"] = data;
		}
		return "Game data read.";
	}

	string SetAccountGameData(List<KeyValuePair<string, string>> fields, JsonObject answer) {
		gameData[Required(fields, "id", "Id is empty.")] = Field(fields, "data");
		return "Game data stored.";
	}

	string GetFriends(List<KeyValuePair<string, string>> fields, JsonObject answer) {
		Account account = KnownAccount(fields, "accountId");
		bool onlineOnly = Field(fields, "onlineOnly") == "true";
		JsonObject friends = new JsonObject();
		foreach (long id in account.Friends) {
			if (!onlineOnly || subscribers.ContainsKey(AccountAddress + id)) friends[id.ToString()] = FindById(id).UserName;
		}
		answer["friends"] = friends;
		return "Friends listed.";
	}

	string AddFriend(List<KeyValuePair<string, string>> fields, JsonObject answer) {
		Account account = KnownAccount(fields, "accountId");
		Account friend = KnownAccount(fields, "friendId");
		if (friend == account) throw new Refusal("An account cannot be its own friend.");
		if (!account.Friends.Contains(friend.Id)) account.Friends.Add(friend.Id);
		return "Friend added.";
	}

	string SearchAccounts(List<KeyValuePair<string, string>> fields, JsonObject answer) {
		string text = Required(fields, "userName", "Search text is empty.");
		JsonObject found = new JsonObject();
		foreach (Account account in accounts) {
			if (account.UserName.Contains(text, StringComparison.OrdinalIgnoreCase)) found[account.Id.ToString()] = account.UserName;
		}
		answer["accounts"] = found;
		return "Search done.";
	}

	string CreateGameState(List<KeyValuePair<string, string>> fields, JsonObject answer) {
		string text = Field(fields, "gameState").Trim();
		long sequenceId = Field(fields, "sequenceId").Trim().Length == 0 ? 0 : Number(fields, "sequenceId", "Sequence id is not a number.");
		if (text.Length == 0) text = "{}";
		JsonObject state;
		try {
			state = JsonNode.Parse(text) as JsonObject;
		} catch (JsonException) {
			state = null;
		}
		if (state == null) throw new Refusal("Game state is not a JSON object.");
		long id = nextGameId++;
		games[id] = new Game { State = state.ToJsonString(Json), SequenceId = sequenceId };
		answer["gameId"] = id;
		return "Game created.";
	}

	string GetGameState(List<KeyValuePair<string, string>> fields, JsonObject answer) {
		long id;
		Game game;
		if (!long.TryParse(Field(fields, "gameId").Trim(), out id) || !games.TryGetValue(id, out game)) throw new Refusal("Unknown game.");
		JsonObject state = (JsonObject)JsonNode.Parse(game.State);
		state["gameId"] = id;
		state["sequenceId"] = game.SequenceId;
		answer["gameState"] = state;
		return "Game state read.";
	}
}
}
