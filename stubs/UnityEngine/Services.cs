// Stand-in of the Unity engine (not Unity itself): the static services (time, input fed by the host, console log,
// application, screen, PlayerPrefs in a file, resources registered by the host, scenes built by host builders).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	// A fixed step per frame.
	public static class Time
	{
		public static float time { get { return (float)(PlayerLoop.frameCount * (double)PlayerLoop.k_FrameTime); } }
		public static float deltaTime { get { return PlayerLoop.k_FrameTime; } }
	}

	public enum KeyCode { None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32, RightShift = 303, LeftShift = 304 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	// The host feeds it: keys stay held until released; key presses, axes and touches last one frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }

		// Host side.
		public static void PressKey(KeyCode key) { s_Held.Add(key); s_Down.Add(key); }
		public static void ReleaseKey(KeyCode key) { s_Held.Remove(key); }
		public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }
		public static void SetTouches(params Touch[] touches) { s_Touches = touches; }
		internal static void EndFrame() { s_Down.Clear(); s_Axes.Clear(); s_Touches = new Touch[0]; }
		internal static void Reset() { EndFrame(); s_Held.Clear(); mousePosition = Vector3.zero; }
	}

	// To standard output; warnings and errors are marked.
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { LogError(exception); }
		public static void Assert(bool condition, string message) { if (!condition) LogError("Assertion failed: " + message); }
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, LinuxPlayer = 13 }

	public static class Application
	{
		// The data folder comes from this environment variable, so each run and test can use its own.
		public const string k_DataPathVariable = "WATERDEEP_DATA_PATH";

		/// <summary>
		/// Always LinuxPlayer in this stub, whatever machine it runs on; Unity reports the platform
		/// the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(k_DataPathVariable);
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Waterdeep");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		// Opens nothing: prints the address.
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
		/// <summary>
		/// In this stub this only sets PlayerLoop.quitRequested, whereas Unity's Quit shuts the
		/// player down.
		/// </summary>
		public static void Quit() { PlayerLoop.quitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here so the host can size the screen; in Unity width and height are read-only
		/// and change only through SetResolution or the window itself.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; } = true;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
	}

	// Kept in PlayerPrefs.json under Application.persistentDataPath, written on each change.
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store s_Store;
		static string s_File;

		static Store Values { get { if (s_Store == null) Reload(); return s_Store; } }

		// Host/test side: reads the file again from the current persistentDataPath.
		public static void Reload()
		{
			s_File = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			s_Store = File.Exists(s_File) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(s_File)) : new Store();
		}
		public static void Save() { File.WriteAllText(s_File ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Values)); }

		public static bool HasKey(string key) { return Values.ints.ContainsKey(key) || Values.floats.ContainsKey(key) || Values.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }
		static void Remove(string key) { Values.ints.Remove(key); Values.floats.Remove(key); Values.strings.Remove(key); }

		public static int GetInt(string key, int defaultValue = 0) { return Values.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Remove(key); Values.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Values.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Values.strings[key] = value; Save(); }
	}

	public static class SystemInfo
	{
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	// Returns what the host registered for a path, else null. Registered GameObjects are prefabs.
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		// Host side.
		public static void Register(string path, Object asset)
		{
			s_Assets[path] = asset;
			if (asset is GameObject go) PlayerLoop.MakePrefab(go);
		}
		internal static void Clear() { s_Assets.Clear(); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			return s_Assets.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		// Completes in the next frame.
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			ResourceRequest request = new ResourceRequest { asset = Load(path, typeof(T)) };
			PlayerLoop.Schedule(request);
			return request;
		}
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which frees the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		/// <summary>
		/// Returns an operation that is already done and unloads nothing; Unity's runs over later
		/// frames and frees the assets nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	// Scenes are builders that the host registers; the build index is the registration order.
	public static class SceneManager
	{
		static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		static Scene s_Active = new Scene { name = "", buildIndex = -1 };

		public static void RegisterScene(string name, Action build) { s_Scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		internal static void Clear() { s_Scenes.Clear(); s_Active = new Scene { name = "", buildIndex = -1 }; }

		public static Scene GetActiveScene() { return s_Active; }

		// The load happens at the start of the next frame, as in Unity.
		public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Scenes.Count)
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			AsyncOperation op = new AsyncOperation { m_Complete = () => Load(sceneBuildIndex) };
			PlayerLoop.Schedule(op);
			return op;
		}

		// Destroys every root object not marked DontDestroyOnLoad, then builds the scene.
		static void Load(int index)
		{
			foreach (Transform root in PlayerLoop.s_Roots.ToArray())
				if (!root.gameObject.m_DontDestroy) Object.DestroyImmediate(root.gameObject);
			s_Active = new Scene { name = s_Scenes[index].Key, buildIndex = index };
			PlayerLoop.Build(s_Scenes[index].Value);
		}
	}
}

namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsNotNull<T>(T value) where T : class
		{
			if (value is Object o ? o == null : value == null) Debug.LogError("Assertion failed. Value was Null");
		}
		public static void IsTrue(bool condition) { if (!condition) Debug.LogError("Assertion failed. Value was False"); }
	}
}
