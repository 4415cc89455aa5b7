// Stand-in for Unity's PlayerPrefs, JsonUtility, Resources and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	/// <summary>Keys held in memory; Save writes them to the JSON file the host opened.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		public static void Open(string file)
		{
			path = file;
			values = File.Exists(file)
				? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)).ToDictionary(p => p.Key, p => p.Value is long l ? (object)(int)l : p.Value)
				: new Dictionary<string, object>();
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();

		public static void Save()
		{
			if (path != null) File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
		}
	}

	public static class JsonUtility
	{
		class UnityFields : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type) =>
				type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).Cast<MemberInfo>().ToList();

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = property.Writable = true;
				return property;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new UnityFields() };

		public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>The folder that stands for the project's Resources; the host may point it elsewhere.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(root, path);
			if (systemTypeInstance == typeof(TextAsset))
				foreach (string ext in new[] { ".json", ".txt" })
					if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
			if (systemTypeInstance == typeof(Sprite) && File.Exists(file + ".png"))
				return new Sprite { name = Path.GetFileName(path) };
			return null;
		}
	}

	/// <summary>
	/// A real HTTP GET; HttpClient honours HTTP_PROXY and HTTPS_PROXY. The environment variable
	/// WWW_URL, when set, is asked instead of the url, so a server on this machine can answer.
	/// </summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> request;

		public WWW(string url)
		{
			request = client.GetStringAsync(Environment.GetEnvironmentVariable("WWW_URL") ?? url);
		}

		public bool isDone => request.IsCompleted;
		public string error => !request.IsCompleted || request.IsCompletedSuccessfully ? null : request.Exception?.GetBaseException().Message ?? "cancelled";
		public string text => request.IsCompletedSuccessfully ? request.Result : string.Empty;
		// The request holds no native handle here, so there is nothing to release.
		public void Dispose() { }
	}
}
