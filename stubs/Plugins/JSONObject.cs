// Stand-in for the JSONObject class bundled with the Soomla SDK: the few fields VirtualGood.toJSONObject
// gives, read with GetField and ToDictionary.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class JSONObject
{
	readonly Dictionary<string, object> fields = new Dictionary<string, object>();

	internal JSONObject Add(string name, object value) { fields[name] = value; return this; }

	public JSONObject GetField(string name) => fields.TryGetValue(name, out object value) ? value as JSONObject : null;

	// The non-object fields as strings.
	public Dictionary<string, string> ToDictionary() =>
		fields.Where(f => !(f.Value is JSONObject)).ToDictionary(f => f.Key, f => Convert.ToString(f.Value, CultureInfo.InvariantCulture));
}
