using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

/// <summary>
/// One decoded JSON value. Enumerating an object gives its keys; a missing key throws.
/// </summary>
public class PsonObject : IEnumerable<string> {
	internal readonly JsonElement Element;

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
		get {
			if (Element.ValueKind == JsonValueKind.String) {
				return bool.Parse(Element.GetString().Trim());
			}
			return Element.GetBoolean();
		}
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
			long value;
			if (Element.TryGetInt64(out value)) {
				return value;
			}
			return (long)Element.GetDouble();
		}
	}

	public Dictionary<K, V> GetDictionary<K, V>() {
		Dictionary<K, V> dictionary = new Dictionary<K, V>();
		foreach (JsonProperty property in Element.EnumerateObject()) {
			K key = (K)Convert.ChangeType(property.Name, typeof(K), CultureInfo.InvariantCulture);
			dictionary[key] = (V)new PsonObject(property.Value).ToType(typeof(V));
		}
		return dictionary;
	}

	private object ToType(Type type) {
		if (type == typeof(PsonObject)) {
			return this;
		}
		if (type == typeof(string)) {
			return StringValue;
		}
		if (type == typeof(bool)) {
			return BoolValue;
		}
		object value;
		switch (Element.ValueKind) {
		case JsonValueKind.Number:
			long integer;
			value = Element.TryGetInt64(out integer) ? (object)integer : Element.GetDouble();
			break;
		case JsonValueKind.String:
			value = Element.GetString();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			value = Element.GetBoolean();
			break;
		case JsonValueKind.Null:
			value = null;
			break;
		default:
			value = this;
			break;
		}
		if (type == typeof(object) || value == null) {
			return value;
		}
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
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
