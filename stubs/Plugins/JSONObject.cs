// Stand-in for the JSONObject parser plug-in; parsing is handed on to System.Text.Json.
using System.Linq;
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement element;

	public JSONObject(string text)
	{
		using JsonDocument doc = JsonDocument.Parse(text);
		element = doc.RootElement.Clone();
	}

	JSONObject(JsonElement element)
	{
		this.element = element;
	}

	/// <summary>
	/// The field of an object by name; null when there is none.
	/// </summary>
	public JSONObject this[string key]
	{
		get
		{
			return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement v) ? new JSONObject(v) : null;
		}
	}

	/// <summary>
	/// The item of an array, or the value of an object's field, by position.
	/// </summary>
	public JSONObject this[int index]
	{
		get
		{
			return new JSONObject(element.ValueKind == JsonValueKind.Array ? element[index] : element.EnumerateObject().ElementAt(index).Value);
		}
	}

	public int Count
	{
		get
		{
			if (element.ValueKind == JsonValueKind.Array)
				return element.GetArrayLength();
			return element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count() : 0;
		}
	}

	/// <summary>
	/// The text of a string value.
	/// </summary>
	public string str
	{
		get { return element.ValueKind == JsonValueKind.String ? element.GetString() : null; }
	}

	/// <summary>
	/// The value as JSON text: a string keeps its quotes.
	/// </summary>
	public override string ToString()
	{
		return element.GetRawText();
	}
}
