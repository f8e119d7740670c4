using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// Reads and writes JSON. Dictionaries become objects (keys as text), other collections arrays.
/// </summary>
public class Pson {
	private static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public PsonObject Decode(string json) {
		using (JsonDocument document = JsonDocument.Parse(json)) {
			// Cloned so the element outlives the document.
			return new PsonObject(document.RootElement.Clone());
		}
	}

	public string Encode(object value) {
		using (MemoryStream stream = new MemoryStream()) {
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, WriterOptions)) {
				Write(writer, value);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private void Write(Utf8JsonWriter writer, object value) {
		if (value == null) {
			writer.WriteNullValue();
		} else if (value is PsonObject) {
			((PsonObject)value).Element.WriteTo(writer);
		} else if (value is string) {
			writer.WriteStringValue((string)value);
		} else if (value is bool) {
			writer.WriteBooleanValue((bool)value);
		} else if (value is Enum) {
			writer.WriteNumberValue(Convert.ToInt64(value));
		} else if (value is float) {
			writer.WriteNumberValue((float)value);
		} else if (value is double) {
			writer.WriteNumberValue((double)value);
		} else if (value is decimal) {
			writer.WriteNumberValue((decimal)value);
		} else if (value is IConvertible && ((IConvertible)value).GetTypeCode() >= TypeCode.SByte && ((IConvertible)value).GetTypeCode() <= TypeCode.UInt64) {
			if (value is ulong) {
				writer.WriteNumberValue((ulong)value);
			} else {
				writer.WriteNumberValue(Convert.ToInt64(value));
			}
		} else if (value is IDictionary) {
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value) {
				writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
				Write(writer, entry.Value);
			}
			writer.WriteEndObject();
		} else if (value is IEnumerable) {
			writer.WriteStartArray();
			foreach (object item in (IEnumerable)value) {
				Write(writer, item);
			}
			writer.WriteEndArray();
		} else {
			JsonSerializer.Serialize(writer, value, value.GetType());
		}
	}
}
