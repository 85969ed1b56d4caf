// Stand-in for Easy Save 2 (ES2): each key is saved as JSON to its own file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
	static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

	public static bool Exists(string identifier) { return File.Exists(PathOf(identifier)); }
	public static void Delete(string identifier) { File.Delete(PathOf(identifier)); }

	public static void Save<T>(T param, string identifier) { Write(param, identifier); }
	public static void Save<T>(T[] param, string identifier) { Write(param, identifier); }
	public static void Save<T>(List<T> param, string identifier) { Write(param, identifier); }
	public static void Save<TKey, TValue>(Dictionary<TKey, TValue> param, string identifier) { Write(param, identifier); }

	public static T Load<T>(string identifier) { return Read<T>(identifier); }
	public static T[] LoadArray<T>(string identifier) { return Read<T[]>(identifier); }
	public static List<T> LoadList<T>(string identifier) { return Read<List<T>>(identifier); }
	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier) { return Read<Dictionary<TKey, TValue>>(identifier); }

	/// <summary>
	/// The identifier is used whole as the file name, so an Easy Save tag such as
	/// "data.txt?tag=score" is not split into file and tag the way Easy Save splits it.
	/// </summary>
	static string PathOf(string identifier) { return Path.Combine(Application.persistentDataPath, identifier); }

	static void Write<T>(T value, string identifier)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(value, Options));
	}

	// A missing key throws FileNotFoundException, as callers check Exists first.
	static T Read<T>(string identifier) { return JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(identifier)), Options); }
}
