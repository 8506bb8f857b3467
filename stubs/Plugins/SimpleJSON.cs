// Stands in for the SimpleJSON parser: wraps System.Text.Json; a missing key or index gives an empty node (casts to null, AsInt 0).
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement _E;
		internal JSONNode(JsonElement e) { _E = e; }

		public JSONNode this[string key]
		{
			get { return new JSONNode(_E.ValueKind == JsonValueKind.Object && _E.TryGetProperty(key, out var v) ? v : default); }
		}

		public JSONNode this[int i]
		{
			get { return new JSONNode(_E.ValueKind == JsonValueKind.Array && i >= 0 && i < _E.GetArrayLength() ? _E[i] : default); }
		}

		public int Count
		{
			get { return _E.ValueKind == JsonValueKind.Array ? _E.GetArrayLength() : _E.ValueKind == JsonValueKind.Object ? _E.EnumerateObject().Count() : 0; }
		}

		public int AsInt
		{
			get
			{
				if(_E.ValueKind == JsonValueKind.Number && _E.TryGetInt32(out int n)) return n;
				int.TryParse((string)this, out n);
				return n;
			}
		}

		public static implicit operator string(JSONNode o)
		{
			if(o == null) return null;
			switch(o._E.ValueKind)
			{
			case JsonValueKind.Undefined:
			case JsonValueKind.Null: return null;
			case JsonValueKind.String: return o._E.GetString();
			default: return o._E.GetRawText();
			}
		}

		/// <summary>
		/// Gives a string's bare text, where SimpleJSON's ToString writes the node as JSON, with
		/// quotes around a string.
		/// </summary>
		public override string ToString() { return (string)this ?? ""; }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text) { return new JSONNode(JsonDocument.Parse(text).RootElement.Clone()); }
	}
}
