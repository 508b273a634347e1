// Loads a scene with key/value pairs that the following scenes read (kept until the next Load).
using System.Collections.Generic;
using UnityEngine;

public class LevelLoader {
	private static Dictionary<string, object> values = new Dictionary<string, object>();

	public static void Load(string scene, object[] keyValuePairs) {
		values.Clear();
		for (int i = 0; i + 1 < keyValuePairs.Length; i += 2) {
			values[(string)keyValuePairs[i]] = keyValuePairs[i + 1];
		}
		Application.LoadLevel(scene);
	}

	public static bool getBool(string k) {
		object v;
		return values.TryGetValue(k, out v) && (bool)v;
	}

	public static int getInt(string k) {
		object v;
		return values.TryGetValue(k, out v) ? (int)v : 0;
	}
}
