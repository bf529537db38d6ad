// Stand-in for the JSONObject library used by src/CJSON/JsonObjectExt.cs: a small working replacement
// written for this project, parsing with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public string str;
    public double n;
    public bool b;

    // Children: values of an ARRAY, or values of an OBJECT with their names in keys (same order).
    internal readonly List<JSONObject> list = new List<JSONObject>();
    internal readonly List<string> keys = new List<string>();

    public JSONObject() { }

    /// <summary>Parses JSON text; text that is not valid JSON gives a NULL object.</summary>
    public JSONObject(string json)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                Load(doc.RootElement);
        }
        catch (Exception e) when (e is JsonException || e is ArgumentException)
        {
            type = Type.NULL;
            list.Clear();
            keys.Clear();
        }
    }

    private JSONObject(JsonElement e) { Load(e); }

    private void Load(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
            case JsonValueKind.Number: type = Type.NUMBER; n = e.GetDouble(); break;
            case JsonValueKind.True: type = Type.BOOL; b = true; break;
            case JsonValueKind.False: type = Type.BOOL; b = false; break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement item in e.EnumerateArray()) Add(new JSONObject(item));
                break;
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty p in e.EnumerateObject()) AddField(p.Name, new JSONObject(p.Value));
                break;
            default: type = Type.NULL; break;
        }
    }

    /// <summary>Appends a value to this array; null is stored as a JSON null.</summary>
    public void Add(JSONObject obj) { list.Add(obj ?? new JSONObject()); }

    /// <summary>Adds a named field after the existing ones; null is stored as a JSON null.</summary>
    public void AddField(string name, JSONObject obj)
    {
        keys.Add(name);
        list.Add(obj ?? new JSONObject());
    }

    /// <summary>Compact JSON text of this value.</summary>
    public string print()
    {
        StringBuilder sb = new StringBuilder();
        Print(sb);
        return sb.ToString();
    }

    private void Print(StringBuilder sb)
    {
        switch (type)
        {
            case Type.STRING: Quote(sb, str); break;
            case Type.NUMBER: sb.Append(FormatNumber(n)); break;
            case Type.BOOL: sb.Append(b ? "true" : "false"); break;
            case Type.ARRAY:
            case Type.OBJECT:
                bool isObject = type == Type.OBJECT;
                sb.Append(isObject ? '{' : '[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    if (isObject) { Quote(sb, keys[i]); sb.Append(':'); }
                    list[i].Print(sb);
                }
                sb.Append(isObject ? '}' : ']');
                break;
            default: sb.Append("null"); break;
        }
    }

    private static string FormatNumber(double d)
    {
        if (double.IsNaN(d) || double.IsInfinity(d)) return "null"; // not representable in JSON
        if (d == Math.Floor(d) && Math.Abs(d) < 1e15) return ((long)d).ToString(CultureInfo.InvariantCulture);
        return d.ToString("R", CultureInfo.InvariantCulture);
    }

    private static void Quote(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s ?? "")
        {
            if (c == '"' || c == '\\') sb.Append('\\').Append(c);
            else if (c == '\n') sb.Append("\\n");
            else if (c == '\r') sb.Append("\\r");
            else if (c == '\t') sb.Append("\\t");
            else if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
            else sb.Append(c);
        }
        sb.Append('"');
    }
}
