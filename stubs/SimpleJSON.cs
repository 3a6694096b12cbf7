// A working replacement for the SimpleJSON parser, written from the scripts' calls only: it parses
// real JSON with System.Text.Json and reads values by key or index as text.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text) {
			using (JsonDocument doc = JsonDocument.Parse(text)) {
				return new JSONNode(doc.RootElement.Clone());
			}
		}
	}

	public class JSONNode
	{
		// A missing key or index gives a node with an undefined element, whose text is null.
		JsonElement e;

		public JSONNode(JsonElement e) {
			this.e = e;
		}

		public JSONNode this[string key] {
			get {
				JsonElement child;
				if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out child)) {
					return new JSONNode(child);
				}
				return new JSONNode(default(JsonElement));
			}
		}

		public JSONNode this[int index] {
			get {
				if (e.ValueKind == JsonValueKind.Array && index >= 0 && index < e.GetArrayLength()) {
					return new JSONNode(e[index]);
				}
				return new JSONNode(default(JsonElement));
			}
		}

		public int Count {
			get {
				if (e.ValueKind == JsonValueKind.Array) {
					return e.GetArrayLength();
				}
				int n = 0;
				if (e.ValueKind == JsonValueKind.Object) {
					foreach (JsonProperty p in e.EnumerateObject()) {
						n++;
					}
				}
				return n;
			}
		}

		public static implicit operator string(JSONNode node) {
			if (node is null) {
				return null;
			}
			switch (node.e.ValueKind) {
			case JsonValueKind.String:
				return node.e.GetString();
			case JsonValueKind.Undefined:
			case JsonValueKind.Null:
				return null;
			default:
				return node.e.GetRawText();
			}
		}

		public override string ToString() {
			return this;
		}
	}
}
