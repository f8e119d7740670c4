using System.Collections;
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
		if (value is IDictionary) {
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value) {
				writer.WritePropertyName(entry.Key.ToString());
				Write(writer, entry.Value);
			}
			writer.WriteEndObject();
		} else if (value is IEnumerable && !(value is string)) {
			writer.WriteStartArray();
			foreach (object item in (IEnumerable)value) {
				Write(writer, item);
			}
			writer.WriteEndArray();
		} else {
			// Text, numbers, enums (as numbers), booleans and null.
			JsonSerializer.Serialize(writer, value);
		}
	}
}
