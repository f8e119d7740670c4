using UnityEngine;
using System.Collections;

/// <summary>
/// The signed-in account, kept in statics across scenes. The id is saved in PlayerPrefs; while an
/// id is set and not loaded, the account is asked for once a second.
/// </summary>
public class VALRIVIAAccountSettings : MonoBehaviour {
	private const string IdKey = "AccountId";

	private static long id;
	private static string email = string.Empty;
	private static string userName = string.Empty;

	public static bool IsLoaded = false;
	public static bool IsLoggedIn = false;

	public static long Id {
		get { return id; }
		set {
			// A new id is saved and loaded again from the server.
			id = value;
			IsLoaded = false;
			PlayerPrefs.SetString(IdKey, value.ToString());
			PlayerPrefs.Save();
		}
	}

	public static string Email {
		get { return email; }
		set { email = value ?? string.Empty; }
	}

	public static string UserName {
		get { return userName; }
		set { userName = value ?? string.Empty; }
	}

	/// <summary>
	/// No Game Center here; every account is one of ours.
	/// </summary>
	public static bool IsGameCenterAccount {
		get { return false; }
	}

	/// <summary>
	/// Forgets the account, the saved id included.
	/// </summary>
	public static void Clear() {
		id = 0;
		email = string.Empty;
		userName = string.Empty;
		IsLoaded = false;
		IsLoggedIn = false;
		PlayerPrefs.DeleteKey(IdKey);
		PlayerPrefs.Save();
	}

	private void Awake() {
		// The saved id is read while none is held; one set earlier in this run stays.
		long savedId;
		if (id == 0 && long.TryParse(PlayerPrefs.GetString(IdKey), out savedId)) {
			id = savedId;
		}
	}

	/// <summary>
	/// Runs for the life of the scene, so a reloaded scene goes on loading where the last one
	/// stopped.
	/// </summary>
	private IEnumerator Start() {
		while (true) {
			if (id != 0 && !IsLoaded) {
				long loadingId = id;
				VALRIVIAGetAccount getAccount = new VALRIVIAGetAccount();
				yield return StartCoroutine(getAccount.Process(loadingId));

				// The answer counts only for the id still held: a Clear or a new id meanwhile wins.
				if (getAccount.Success && getAccount.Exists && id == loadingId && !IsLoaded) {
					email = getAccount.Account.Email ?? string.Empty;
					userName = getAccount.Account.UserName ?? string.Empty;
					IsLoaded = true;
					Debug.Log("Account " + id + " loaded: " + userName);
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
}
