// Stand-in for the Unity engine: time, input, the application, player prefs, resources and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public enum KeyCode
	{
		Escape,
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keysDown.Contains(key);
		}
	}

	public enum SystemLanguage
	{
		English,
		Russian,
		French,
		German,
		ChineseSimplified,
	}

	public class AsyncOperation
	{
		public bool isDone;
	}

	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>
		/// English unless the host sets another.
		/// </summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		/// <summary>
		/// The scene loads at the end of this frame.
		/// </summary>
		public static void LoadLevel(string sceneName)
		{
			Host.sceneToLoad = sceneName;
		}

		public static AsyncOperation LoadLevelAsync(string sceneName)
		{
			Host.sceneToLoad = sceneName;
			Host.loading = new AsyncOperation();
			return Host.loading;
		}

		public static void Quit()
		{
			Host.quitCalled = true;
		}

		/// <summary>
		/// Stands in for the browser: the address is logged.
		/// </summary>
		public static void OpenURL(string url)
		{
			Host.Log("open URL: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Log(message == null ? "Null" : message.ToString());
		}
	}

	/// <summary>
	/// Kept in a JSON file, so progress lasts from one start to the next.
	/// </summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static string path = "playerprefs.json";
		static Store store;

		internal static void Open(string filePath)
		{
			path = filePath;
			store = null;
		}

		static Store Data
		{
			get
			{
				if (store == null)
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
				return store;
			}
		}

		public static bool HasKey(string key)
		{
			return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Data.ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Data.ints[key] = value;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Data.floats.TryGetValue(key, out float value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Data.floats[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Data.strings.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Data.strings[key] = value;
		}

		public static void DeleteAll()
		{
			store = new Store();
		}

		/// <summary>
		/// Changes reach the file only through Save in this stub, whereas Unity also writes player
		/// prefs to disk when the application quits.
		/// </summary>
		public static void Save()
		{
			File.WriteAllText(path, JsonSerializer.Serialize(Data));
		}
	}

	/// <summary>
	/// Reads the Resources folder beside the program: the file whose name less its last extension
	/// matches the path.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path))
					continue;
				string assetName = Path.GetFileName(path);
				switch (Path.GetExtension(file))
				{
					case ".json":
					case ".xml":
					case ".txt":
						return new TextAsset { name = assetName, text = File.ReadAllText(file) };
					case ".mp3":
					case ".wav":
						return new AudioClip(assetName);
					case ".asset":
						Object asset = (Object)Activator.CreateInstance(FindType(File.ReadAllText(file).Trim()));
						asset.name = assetName;
						return asset;
				}
			}
			return null;
		}

		public static Object Load(string path, Type type)
		{
			Object asset = Load(path);
			return asset != null && type.IsInstanceOfType(asset) ? asset : null;
		}

		static Type FindType(string fullName)
		{
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(fullName);
				if (type != null)
					return type;
			}
			throw new InvalidOperationException("No type " + fullName);
		}
	}
}
