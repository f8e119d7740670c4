using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Xunit;

// The jobs' tests start processes and the rules tests share the engine's Random: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the servers stand-in or a Player as a process, as a user would from the README, and reads
/// its lines.
/// </summary>
public sealed class GameProcess : IDisposable {
	private readonly Process process;
	private readonly List<string> lines = new List<string>();
	private int read;

	private GameProcess(string dll, string args) {
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, dll) + "\" " + args);
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.UseShellExecute = false;
		process = Process.Start(info);
		process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) { lines.Add(e.Data); Monitor.PulseAll(lines); } };
		process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (lines) { lines.Add(e.Data); Monitor.PulseAll(lines); } };
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
	}

	public static readonly HttpClient Http = new HttpClient();

	/// <summary>
	/// Posts a form to a service of the servers stand-in, as the game's clients do (unsigned forms
	/// are served), and returns its answer.
	/// </summary>
	public static JsonElement Post(int port, string service, params string[] fields) {
		Dictionary<string, string> form = new Dictionary<string, string>();
		for (int i = 0; i + 1 < fields.Length; i += 2) {
			form[fields[i]] = fields[i + 1];
		}
		string text = Http.PostAsync("http://localhost:" + port + "/services/" + service, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
		return JsonDocument.Parse(text).RootElement;
	}

	public static int FreePort() {
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	public static GameProcess Server(int port, int broadcastPort, int requiredVersion = 1) {
		GameProcess server = new GameProcess("TienLen.Server.dll", "--port " + port + " --broadcast-port " + broadcastPort + " --required-version " + requiredVersion);
		server.WaitFor("Server listening");
		return server;
	}

	/// <summary>
	/// A Player on its own device, pointed at the servers stand-in on this machine.
	/// </summary>
	public static GameProcess Player(string device, int port, int broadcastPort, string options = "") {
		return new GameProcess("TienLen.Player.dll", "--device " + device + " --server http://localhost:" + port + "/ --broadcast-port " + broadcastPort + " --time-scale 3 " + options);
	}

	public static string NewDevice() {
		return "test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
	}

	/// <summary>
	/// From the login screen of a new device: a new e-mail, then a free user name, up to the title.
	/// </summary>
	public void Register(string userName) {
		WaitForScreen("[screen] LoginScreenParent");
		Send("type " + userName + "@example.com");
		Send("click btnLoginConnect");
		WaitForScreen("[screen] ChooseUserNameParent");
		Send("type " + userName);
		Send("click btnUsernameNext");
		WaitForScreen("Username: " + userName);
	}

	public void Send(string command) {
		process.StandardInput.WriteLine(command);
		process.StandardInput.Flush();
	}

	/// <summary>
	/// Waits for the next line, after those already read, that contains the text.
	/// </summary>
	public string WaitFor(string text, int seconds = 60) {
		DateTime end = DateTime.UtcNow.AddSeconds(seconds);
		lock (lines) {
			while (true) {
				for (; read < lines.Count; read++) {
					if (lines[read].Contains(text)) {
						return lines[read++];
					}
				}
				TimeSpan left = end - DateTime.UtcNow;
				if (left <= TimeSpan.Zero) {
					Assert.Fail("No line with \"" + text + "\". Output:\n" + string.Join("\n", lines.GetRange(Math.Max(0, lines.Count - 60), Math.Min(60, lines.Count))));
				}
				Monitor.Wait(lines, left);
			}
		}
	}

	/// <summary>
	/// Runs `show` until the screen holds the text, and returns that screen.
	/// </summary>
	public string WaitForScreen(string text, int seconds = 60) {
		DateTime end = DateTime.UtcNow.AddSeconds(seconds);
		while (true) {
			string screen = Show();
			if (screen.Contains(text)) {
				return screen;
			}
			if (DateTime.UtcNow > end) {
				Assert.Fail("The screen never held \"" + text + "\". Last screen:\n" + screen);
			}
			Thread.Sleep(500);
		}
	}

	/// <summary>
	/// Whether any line so far contains the text.
	/// </summary>
	public bool Printed(string text) {
		lock (lines) {
			return lines.Exists(line => line.Contains(text));
		}
	}

	public string Show() {
		int start;
		lock (lines) {
			start = lines.Count;
		}
		Send("show");
		WaitFor("[end]");
		lock (lines) {
			return string.Join("\n", lines.GetRange(start, read - start));
		}
	}

	public void Dispose() {
		try {
			if (!process.HasExited) {
				process.Kill(true);
			}
			process.WaitForExit(5000);
		} catch (Exception) {
		}
	}
}
