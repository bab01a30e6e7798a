using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The English string table, a flat JSON object in Resources/strings.
/// </summary>
public class DNStringManager
{
	private static DNStringManager g_instance;

	private Dictionary<string, string> strings = new Dictionary<string, string>();

	public static DNStringManager GetInstance()
	{
		if (g_instance == null)
			g_instance = new DNStringManager();
		return g_instance;
	}

	private DNStringManager()
	{
		TextAsset asset = Resources.Load<TextAsset>("strings");
		if (asset == null)
		{
			Debug.LogError("no string table Resources/strings");
			return;
		}
		strings = JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text);
	}

	/// <summary>
	/// The text for key, or the key itself when the table has none.
	/// </summary>
	public string GetString(string key)
	{
		string value;
		if (strings.TryGetValue(key, out value))
			return value;
		Debug.LogWarning("no string " + key);
		return key;
	}
}
