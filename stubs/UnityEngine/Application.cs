// Stands in for the Unity engine: Application, SystemInfo, WWW, PlayerPrefs, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public class AsyncOperation { }

	public static class Application
	{
		public static void LoadLevel(string name)
		{
			// Loads no scene, unlike Unity; the name only goes to Host.LevelRequested.
			Host.LevelRequested?.Invoke(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			Host.Print("[url] " + url);
			Host.UrlOpened?.Invoke(url);
		}

		public static void Quit()
		{
			Host.QuitRequested?.Invoke();
		}

		public static NetworkReachability internetReachability
		{
			get { return Host.NetworkReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static string absoluteURL { get { return Host.LaunchUrl ?? ""; } }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Gives a fixed text naming the OS platform, not the hardware model that Unity reports.
		/// </summary>
		public static string deviceModel { get { return "Slots Player (" + Environment.OSVersion.Platform + ")"; } }

		// Made once and kept beside the PlayerPrefs file.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string p = Path.Combine(Path.GetDirectoryName(PlayerPrefs.FilePath), "deviceid");
				if (!File.Exists(p))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(p));
					File.WriteAllText(p, Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(p).Trim();
			}
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<string> reply;

		public WWW(string url)
		{
			reply = Task.Run(() => Get(url));
		}

		static async Task<string> Get(string url)
		{
			try
			{
				using HttpResponseMessage r = await client.GetAsync(url);
				return await r.Content.ReadAsStringAsync();
			}
			catch (Exception)
			{
				return "";
			}
		}

		public bool isDone { get { return reply.IsCompleted; } }
		public string text { get { return isDone ? reply.Result : ""; } }

		public static string EscapeURL(string s)
		{
			return s == null ? null : Uri.EscapeDataString(s);
		}
	}

	// Kept as "key=value" lines (both percent-encoded) in SLOTS_PLAYERPREFS, default ~/.slots/playerprefs.txt.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string loadedFrom;

		public static string FilePath
		{
			get
			{
				return Environment.GetEnvironmentVariable("SLOTS_PLAYERPREFS") ??
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".slots", "playerprefs.txt");
			}
		}

		static Dictionary<string, string> Prefs
		{
			get
			{
				string p = FilePath;
				if (prefs == null || loadedFrom != p)
				{
					prefs = new Dictionary<string, string>();
					loadedFrom = p;
					if (File.Exists(p))
						foreach (string line in File.ReadAllLines(p))
						{
							int i = line.IndexOf('=');
							if (i > 0)
								prefs[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return prefs;
			}
		}

		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in prefs)
				lines.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(loadedFrom, lines);
		}

		internal static void Forget()
		{
			prefs = null;
		}

		public static bool HasKey(string k) { return Prefs.ContainsKey(k); }

		public static string GetString(string k)
		{
			return Prefs.TryGetValue(k, out string v) ? v : "";
		}

		public static void SetString(string k, string v)
		{
			Prefs[k] = v;
			// Writes the file on every set, while Unity writes prefs at quit or on
			// PlayerPrefs.Save, which this stub does not expose.
			Save();
		}

		public static int GetInt(string k, int defaultValue)
		{
			return Prefs.TryGetValue(k, out string v) ? int.Parse(v) : defaultValue;
		}

		public static void SetInt(string k, int v)
		{
			SetString(k, v.ToString());
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}
	}

	public static class Debug
	{
		public static void Log(object m)
		{
			Host.Print("[log] " + m);
		}
	}
}

namespace UnityEngine.Assertions
{
	// PhantomSample.cs imports this namespace; nothing in it is called.
	public static class Assert { }
}
