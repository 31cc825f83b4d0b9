/*
 * Builds one discount entry from a parsed JSON dictionary; any missing key leaves its field at the
 * default. leftTime is read as "H:M:S" and turned into seconds. gifts holds nested JSON text that
 * is parsed into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using JsonParse;

public class DiscountItem
{
	public string itemName;

	public float disount;

	public float leftTime;

	public Dictionary<string, object> gift = new Dictionary<string, object>();

	public DiscountItem(Dictionary<string, object> dict)
	{
		if (dict.ContainsKey("item"))
		{
			itemName = Convert.ToString(dict["item"]);
		}
		if (dict.ContainsKey("discount"))
		{
			disount = Convert.ToSingle(dict["discount"], CultureInfo.InvariantCulture);
		}
		if (dict.ContainsKey("leftTime"))
		{
			string[] array = dict["leftTime"].ToString().Split(':');
			// For example, "01:30:15" gives 3600 + 1800 + 15 = 5415 seconds.
			leftTime = float.Parse(array[0], CultureInfo.InvariantCulture) * 3600f + float.Parse(array[1], CultureInfo.InvariantCulture) * 60f + float.Parse(array[2], CultureInfo.InvariantCulture);
		}
		if (dict.ContainsKey("gifts"))
		{
			// If the parsed value is not a dictionary, gift becomes null.
			gift = Json.Deserialize(dict["gifts"].ToString()) as Dictionary<string, object>;
		}
	}
}
