// A JSON object from the game's server (System.Text.Json); numbers may come as JSON numbers or as strings.
using System.Text.Json;

public class JSONObject {
	private JsonElement root;

	public JSONObject(string s) {
		root = JsonDocument.Parse(s).RootElement;
	}

	private string Value(string k) {
		JsonElement e;
		if (!root.TryGetProperty(k, out e))
			return null;
		return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
	}

	public ulong getULong(string k) {
		string v = Value(k);
		return v == null ? 0 : ulong.Parse(v);
	}

	public string getString(string k) {
		return Value(k);
	}

	public int getInteger(string k) {
		string v = Value(k);
		return v == null ? 0 : int.Parse(v);
	}
}
