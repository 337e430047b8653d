// Replacement for the PlayerPrefsX script: arrays kept in PlayerPrefs as comma-separated strings.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class PlayerPrefsX
{
	static T[] Get<T>(string key, Func<string, T> parse)
	{
		string s = PlayerPrefs.GetString(key, "");
		return s.Length == 0 ? new T[0] : s.Split(',').Select(parse).ToArray();
	}

	static void Set<T>(string key, T[] values, Func<T, string> format) =>
		PlayerPrefs.SetString(key, string.Join(",", values.Select(format)));

	public static bool[] GetBoolArray(string key) => Get(key, s => s == "1");
	public static int[] GetIntArray(string key) => Get(key, int.Parse);
	public static float[] GetFloatArray(string key) => Get(key, s => float.Parse(s, CultureInfo.InvariantCulture));

	public static void SetBoolArray(string key, bool[] boolArray) => Set(key, boolArray, b => b ? "1" : "0");
	public static void SetIntArray(string key, int[] intArray) => Set(key, intArray, i => i.ToString());
	public static void SetFloatArray(string key, float[] floatArray) => Set(key, floatArray, f => f.ToString("R", CultureInfo.InvariantCulture));
}
