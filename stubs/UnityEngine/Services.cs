// Stand-in of the Unity engine (not Unity itself): the static services that the project's scripts use.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { Tab = 9, RightShift = 303, LeftShift = 304 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return default(Touch); }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
		public static void Assert(bool condition, string message) { }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, LinuxPlayer = 13 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string persistentDataPath { get { return ""; } }
		public static void OpenURL(string url) { }
		public static void Quit() { }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen) { }
	}

	public static class PlayerPrefs
	{
		public static int GetInt(string key, int defaultValue) { return defaultValue; }
		public static void SetInt(string key, int value) { }
		public static float GetFloat(string key, float defaultValue) { return defaultValue; }
		public static void SetFloat(string key, float value) { }
		public static string GetString(string key, string defaultValue) { return defaultValue; }
		public static void SetString(string key, string value) { }
	}

	public static class SystemInfo
	{
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance) { return null; }
		public static T Load<T>(string path) where T : Object { return null; }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(); }
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { }
	}
}

namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsNotNull<T>(T value) where T : class { }
		public static void IsTrue(bool condition) { }
	}
}
