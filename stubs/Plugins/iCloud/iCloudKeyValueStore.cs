// Stand-in for the iCloud key-value store (NSUbiquitousKeyValueStore): one file per key in a folder shared by the player's devices.
using System.Globalization;
using System.IO;

public static class iCloudKeyValueStore
{
	// Host API: the cloud folder; beside, not inside, the save folder.
	public static string Folder { get; set; } = Path.Combine(Path.GetTempPath(), "icloud-kvs");

	public static bool HasKey(string key) { return File.Exists(PathOf(key)); }

	public static void Remove(string key) { File.Delete(PathOf(key)); }

	// Writes go straight to the folder, so there is nothing left to push.
	public static bool Synchronize() { return true; }

	public static void SetString(string value, string key)
	{
		if (value == null) { Remove(key); return; }
		Directory.CreateDirectory(Folder);
		File.WriteAllText(PathOf(key), value);
	}

	public static string GetString(string key) { return HasKey(key) ? File.ReadAllText(PathOf(key)) : null; }

	public static void SetLong(long value, string key) { SetString(value.ToString(CultureInfo.InvariantCulture), key); }

	public static long GetLong(string key)
	{
		long v;
		long.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
		return v;
	}

	public static void SetDouble(double value, string key) { SetString(value.ToString("R", CultureInfo.InvariantCulture), key); }

	public static double GetDouble(string key)
	{
		double v;
		double.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v);
		return v;
	}

	public static void SetBool(bool value, string key) { SetLong(value ? 1 : 0, key); }

	public static bool GetBool(string key) { return GetLong(key) != 0; }

	static string PathOf(string key) { return Path.Combine(Folder, key); }
}
