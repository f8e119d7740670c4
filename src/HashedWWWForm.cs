using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// A form signed with a "hash" field: the lowercase hex SHA-1 of the values in the order added,
/// followed by the secret.
/// </summary>
public class HashedWWWForm {
	private List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

	public void AddField(string fieldName, string value) {
		fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
	}

	public WWW GetWWW(string uri) {
		WWWForm form = new WWWForm();
		StringBuilder values = new StringBuilder();
		foreach (KeyValuePair<string, string> field in fields) {
			form.AddField(field.Key, field.Value);
			values.Append(field.Value);
		}
		values.Append(VALRIVIAConstants.HashSecret);
		form.AddField("hash", System.Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(values.ToString()))));
		return new WWW(uri, form);
	}
}
