using System;
using System.Collections.Generic;

/// <summary>
/// Reads Resources/LevelDetailsXML/LevelDetailsWorld{n}, one world per file, with TinyXmlReader:
///
///   &lt;world name="The Forest" stars_required="0"&gt;
///   &lt;level num="1" name="First Chop" description="Cut every log." bronze="100" silver="200"
///          gold="300" plaidinum="400" animal_id="0" animal_name="Bear" weather="None" infinite="false" /&gt;
///   ...
///   &lt;/world&gt;
///
/// Every level needs num; a missing attribute reads as "", 0, None or false. The four thresholds
/// rise from bronze to plaidinum. weather is a WeatherManager.WeatherType name (None, Rain, Snow,
/// Leaves); infinite is "true" or "1" for the endless level, which must have the highest num of
/// its world. Levels are kept in num order, so level n sits at index n-1. TinyXmlReader rules:
/// values in double quotes with no '"', '=', '&lt;' or '&gt;' inside, and no comments (reading stops
/// at the first one).
/// </summary>
public class LevelDetailsXMLParser
{
	public static WorldDetailsObject ParseLevelDetailsXML(string xml, int worldNum) {
		string worldName = string.Empty;
		int starsRequired = 0;
		List<LevelDetailsObject> levels = new List<LevelDetailsObject>();

		TinyXmlReader reader = new TinyXmlReader(xml);
		while (reader.Read()) {
			if (!reader.isOpeningTag || !reader.isAttributes) {
				continue;
			}
			Dictionary<string, string> attributes = new Dictionary<string, string>();
			for (int i = 0; i < reader.attributes.Length; i++) {
				if (reader.attributes[i] != null && reader.attributeValues[i] != null) {
					attributes[reader.attributes[i].Trim()] = reader.attributeValues[i];
				}
			}

			if (reader.tagName == "world") {
				worldName = Get(attributes, "name");
				starsRequired = GetInt(attributes, "stars_required");
			} else if (reader.tagName == "level") {
				int[] thresholds = new int[] {
					GetInt(attributes, "bronze"), GetInt(attributes, "silver"),
					GetInt(attributes, "gold"), GetInt(attributes, "plaidinum") };
				string weather = Get(attributes, "weather");
				string infinite = Get(attributes, "infinite").ToLower();
				levels.Add(new LevelDetailsObject(new WorldLevel(worldNum, GetInt(attributes, "num")),
					Get(attributes, "name"), Get(attributes, "description"), thresholds,
					GetInt(attributes, "animal_id"), Get(attributes, "animal_name"),
					weather == string.Empty ? WeatherManager.WeatherType.None : (WeatherManager.WeatherType)Enum.Parse(typeof(WeatherManager.WeatherType), weather, true),
					infinite == "true" || infinite == "1"));
			}
		}

		levels.Sort((a, b) => a.LevelNum.CompareTo(b.LevelNum));
		return new WorldDetailsObject(worldNum, worldName, starsRequired, levels);
	}

	private static string Get(Dictionary<string, string> attributes, string name) {
		string value;
		return attributes.TryGetValue(name, out value) ? value : string.Empty;
	}

	private static int GetInt(Dictionary<string, string> attributes, string name) {
		string value = Get(attributes, name);
		return value == string.Empty ? 0 : int.Parse(value);
	}
}
