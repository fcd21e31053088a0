// Replacement for MiniJSON's Json.Serialize and Json.Deserialize, handed on to System.Text.Json: objects
// come back as Dictionary<string, object>, arrays as List<object>, numbers as long or double.
// Dictionary keys are written with their ToString(). Own code written from the game's calls.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(Plain(obj));
		}

		public static object Deserialize(string json)
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return Read(document.RootElement);
			}
		}

		private static object Plain(object obj)
		{
			if (obj is IDictionary dictionary)
			{
				Dictionary<string, object> plain = new Dictionary<string, object>();
				foreach (DictionaryEntry entry in dictionary)
				{
					plain[entry.Key.ToString()] = Plain(entry.Value);
				}
				return plain;
			}
			if (obj is IList list)
			{
				List<object> plain = new List<object>();
				foreach (object item in list)
				{
					plain.Add(Plain(item));
				}
				return plain;
			}
			return obj;
		}

		private static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> obj = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						obj[property.Name] = Read(property.Value);
					}
					return obj;
				case JsonValueKind.Array:
					List<object> array = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						array.Add(Read(item));
					}
					return array;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					return element.TryGetInt64(out long whole) ? (object) whole : element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
