// Loads a scene with key/value pairs for a following scene: each pair is read once (a read takes it away), so it reaches
// the first scene that reads it and no later one.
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
		return values.Remove(k, out v) && (bool)v;
	}

	public static int getInt(string k) {
		object v;
		return values.Remove(k, out v) ? (int)v : 0;
	}
}
