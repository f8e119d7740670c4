using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

/// <summary>
/// One decoded JSON value. Enumerating an object gives its keys; a missing key throws.
/// </summary>
public class PsonObject : IEnumerable<string> {
	private readonly JsonElement Element;

	internal PsonObject(JsonElement element) {
		Element = element;
	}

	public PsonObject this[string key] {
		get {
			JsonElement value;
			if (Element.ValueKind != JsonValueKind.Object || !Element.TryGetProperty(key, out value)) {
				throw new KeyNotFoundException("No key \"" + key + "\" in " + Element.GetRawText());
			}
			return new PsonObject(value);
		}
	}

	public PsonObject this[int index] {
		get { return new PsonObject(Element[index]); }
	}

	/// <summary>
	/// The length of an array or the key count of an object.
	/// </summary>
	public int Count {
		get {
			if (Element.ValueKind == JsonValueKind.Array) {
				return Element.GetArrayLength();
			}
			int count = 0;
			foreach (JsonProperty property in Element.EnumerateObject()) {
				count++;
			}
			return count;
		}
	}

	public bool BoolValue {
		get { return Element.GetBoolean(); }
	}

	/// <summary>
	/// A string's text; any other value as its JSON text, null for JSON null.
	/// </summary>
	public string StringValue {
		get {
			switch (Element.ValueKind) {
			case JsonValueKind.String:
				return Element.GetString();
			case JsonValueKind.Null:
				return null;
			default:
				return Element.GetRawText();
			}
		}
	}

	/// <summary>
	/// Numbers and numeric text both, e.g. 42 and "42".
	/// </summary>
	public long LongValue {
		get {
			if (Element.ValueKind == JsonValueKind.String) {
				return long.Parse(Element.GetString().Trim(), CultureInfo.InvariantCulture);
			}
			return Element.GetInt64();
		}
	}

	/// <summary>
	/// An object of numbers, its keys and values converted to K and V.
	/// </summary>
	public Dictionary<K, V> GetDictionary<K, V>() {
		Dictionary<K, V> dictionary = new Dictionary<K, V>();
		foreach (JsonProperty property in Element.EnumerateObject()) {
			K key = (K)Convert.ChangeType(property.Name, typeof(K), CultureInfo.InvariantCulture);
			dictionary[key] = (V)Convert.ChangeType(new PsonObject(property.Value).LongValue, typeof(V), CultureInfo.InvariantCulture);
		}
		return dictionary;
	}

	public IEnumerator<string> GetEnumerator() {
		foreach (JsonProperty property in Element.EnumerateObject()) {
			yield return property.Name;
		}
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
}
