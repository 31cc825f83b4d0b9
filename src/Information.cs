using System;
using System.Collections.Generic;

/// <summary>
/// One news item of the information bar: its text and the page it opens. Its string form is a
/// JSON object, read back by the string constructor; two items are equal when text and url are.
/// </summary>
[Serializable]
public class Information
{
    public string text;
    public string url;

    public Information(string text, string url)
    {
        this.text = text;
        this.url = url;
    }

    /// <summary>
    /// Reads the form written by ToString; any other text is taken as the item's text.
    /// </summary>
    public Information(string serialized)
    {
        Dictionary<string, object> fields = JsonParse.Json.Deserialize(serialized) as Dictionary<string, object>;
        if (fields == null)
        {
            text = serialized;
            url = string.Empty;
            return;
        }

        object value;
        text = fields.TryGetValue("text", out value) && value != null ? value.ToString() : string.Empty;
        url = fields.TryGetValue("url", out value) && value != null ? value.ToString() : string.Empty;
    }

    public override string ToString()
    {
        Dictionary<string, object> fields = new Dictionary<string, object>();
        fields.Add("text", text);
        fields.Add("url", url);
        return JsonParse.Json.Serialize(fields);
    }

    public override bool Equals(object obj)
    {
        Information other = obj as Information;
        return other != null && other.text == text && other.url == url;
    }

    public override int GetHashCode()
    {
        return (text ?? string.Empty).GetHashCode() * 31 + (url ?? string.Empty).GetHashCode();
    }
}
