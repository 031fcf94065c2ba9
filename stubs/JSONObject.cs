// Stand-in for the JSONObject plug-in (a small JSON tree): parsing is handed to System.Text.Json;
// a node keeps its kind, its value and, for objects and arrays, its ordered children.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.OBJECT;
	public float n;
	public bool b;
	public string str;
	// An array's elements, or an object's field values (named by keys, in insertion order).
	public List<JSONObject> list = new List<JSONObject>();
	private List<string> keys = new List<string>();
	private string _number; // a number's JSON text

	public JSONObject() {}

	// Text that is not JSON gives an object with no fields.
	public JSONObject(string text, bool strict = false) {
		try {
			using(JsonDocument doc = JsonDocument.Parse(text)) Read(doc.RootElement);
		} catch(System.Exception) {}
	}

	public JSONObject(Dictionary<string, string> fields) {
		foreach(KeyValuePair<string, string> field in fields) AddField(field.Key, field.Value);
	}

	private JSONObject(JsonElement element) {
		Read(element);
	}

	private void Read(JsonElement e) {
		switch(e.ValueKind) {
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach(JsonProperty p in e.EnumerateObject()) {
					keys.Add(p.Name);
					list.Add(new JSONObject(p.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				foreach(JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
				break;
			case JsonValueKind.String:
				SetString(e.GetString());
				break;
			case JsonValueKind.Number:
				SetNumber(e.GetRawText());
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = e.ValueKind == JsonValueKind.True;
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	private void SetString(string value) {
		type = Type.STRING;
		str = value;
	}

	private void SetNumber(string text) {
		type = Type.NUMBER;
		_number = text;
		n = float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	public bool HasField(string name) {
		return keys.Contains(name);
	}

	// The field's node, or null when the field is missing.
	public JSONObject this[string name] {
		get {
			int i = keys.IndexOf(name);
			return i < 0 ? null : list[i];
		}
	}

	private static JSONObject Node(Type type) {
		JSONObject node = new JSONObject();
		node.type = type;
		return node;
	}

	public void AddField(string name, string value) {
		JSONObject node = Node(Type.NULL);
		if(value != null) node.SetString(value);
		AddField(name, node);
	}

	public void AddField(string name, int value) {
		JSONObject node = new JSONObject();
		node.SetNumber(value.ToString(CultureInfo.InvariantCulture));
		AddField(name, node);
	}

	public void AddField(string name, bool value) {
		JSONObject node = Node(Type.BOOL);
		node.b = value;
		AddField(name, node);
	}

	// A null node is written as JSON null.
	public void AddField(string name, JSONObject value) {
		keys.Add(name);
		list.Add(value ?? Node(Type.NULL));
	}

	public override string ToString() {
		StringBuilder sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	private void Write(StringBuilder sb) {
		switch(type) {
			case Type.OBJECT:
				sb.Append('{');
				for(int i = 0; i < list.Count; i++) {
					if(i > 0) sb.Append(',');
					sb.Append(Quote(keys[i])).Append(':');
					list[i].Write(sb);
				}
				sb.Append('}');
				break;
			case Type.ARRAY:
				sb.Append('[');
				for(int i = 0; i < list.Count; i++) {
					if(i > 0) sb.Append(',');
					list[i].Write(sb);
				}
				sb.Append(']');
				break;
			case Type.STRING: sb.Append(Quote(str)); break;
			case Type.NUMBER: sb.Append(_number); break;
			case Type.BOOL: sb.Append(b ? "true" : "false"); break;
			default: sb.Append("null"); break;
		}
	}

	private static string Quote(string s) {
		return "\"" + JsonEncodedText.Encode(s, JavaScriptEncoder.UnsafeRelaxedJsonEscaping) + "\"";
	}
}
