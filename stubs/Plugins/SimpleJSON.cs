// Stand-in for the SimpleJSON parser: a node over System.Text.Json; numbers and strings both read as text,
// and a missing key reads as an empty node.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string json) => new JSONNode(JsonDocument.Parse(json).RootElement);
	}

	public class JSONNode
	{
		readonly JsonElement element;

		public JSONNode(JsonElement element) => this.element = element;

		public JSONNode this[string key] =>
			new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out var value) ? value : default);

		public static implicit operator string(JSONNode node) => node.element.ValueKind switch
		{
			JsonValueKind.String => node.element.GetString(),
			JsonValueKind.Undefined or JsonValueKind.Null => "",
			_ => node.element.GetRawText(),
		};
	}
}
