using UnityEngine;
using System;

/// <summary>
/// Where the servers are and the shared hash secret. Settable so a build can point at another
/// machine.
/// </summary>
public static class VALRIVIAConstants {
	private static Uri baseUri = new Uri("http://localhost:8642/");

	/// <summary>
	/// Always ends in '/', so relative paths resolve below it.
	/// </summary>
	public static Uri BaseUri {
		get { return baseUri; }
		set {
			string text = value.AbsoluteUri;
			baseUri = text.EndsWith("/") ? value : new Uri(text + "/");
		}
	}

	public static Uri ServicesBaseUri {
		get { return new Uri(BaseUri, "services/"); }
	}

	/// <summary>
	/// Port of the broadcast packet server on the host of BaseUri.
	/// </summary>
	public static int BroadcastPort = 8643;

	public static string HashSecret = "tienlen-secret";
}
