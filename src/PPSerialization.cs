using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Stores objects as JSON strings in PlayerPrefs. Type names are kept, so Load gives back the same
/// type, arrays and lists included.
/// </summary>
public static class PPSerialization
{
	static JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };

	public static void Save(string key, object value, bool flush)
	{
		PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value, settings));
		if (flush) PlayerPrefs.Save();
	}

	public static object Load(string key)
	{
		if (!PlayerPrefs.HasKey(key)) return null;
		return JsonConvert.DeserializeObject(PlayerPrefs.GetString(key), settings);
	}
}
