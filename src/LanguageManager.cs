using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Text shown to the player, looked up by key in the table Resources/Language/English (a JSON
/// object of key to text). A key missing from the table is shown as it is.
/// </summary>
public class LanguageManager : MonoSingleton<LanguageManager>
{
    private Dictionary<string, object> table;

    public string GetValue(string key)
    {
        if (table == null)
        {
            LoadTable();
        }

        object value;
        if (key != null && table.TryGetValue(key, out value) && value != null)
        {
            return value.ToString();
        }
        return key;
    }

    private void LoadTable()
    {
        TextAsset asset = Resources.Load("Language/English") as TextAsset;
        if (asset != null)
        {
            table = JsonParse.Json.Deserialize(asset.text) as Dictionary<string, object>;
        }
        if (table == null)
        {
            Debug.LogWarning("Language/English not found, keys are shown as they are");
            table = new Dictionary<string, object>();
        }
    }
}
