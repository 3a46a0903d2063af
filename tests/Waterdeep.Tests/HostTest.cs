using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine and the native libraries hold global state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared plumbing: each test starts with a clean engine, its own data folder and the host's scenes and resources
/// registered (Program.Setup); the console output (Debug, audio, OpenURL) is captured in Log.
/// </summary>
public abstract class HostTest : IDisposable
{
	readonly string m_DataPath = Path.Combine(Path.GetTempPath(), "waterdeep-test-" + Guid.NewGuid().ToString("N"));
	readonly TextWriter m_Console = Console.Out;
	readonly StringWriter m_Log = new StringWriter();

	protected HostTest()
	{
		Environment.SetEnvironmentVariable(Application.k_DataPathVariable, m_DataPath);
		Console.SetOut(m_Log);
		PlayerLoop.Reset();
		Store.BillingService.ClearOwnedForTest();
		Program.Setup();
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		Console.SetOut(m_Console);
		if (Directory.Exists(m_DataPath)) Directory.Delete(m_DataPath, true);
		Environment.SetEnvironmentVariable(Application.k_DataPathVariable, null);
	}

	protected string Log { get { return m_Log.ToString(); } }

	/// <summary>Loads a scene by build index and runs its first frame, as the start command does.</summary>
	protected static void Load(int buildIndex)
	{
		SceneManager.LoadScene(buildIndex);
		PlayerLoop.RunFrame();
	}

	/// <summary>
	/// The start command's beginning: the start-up scene, then the logo's length, after which the front end shows its
	/// main menu.
	/// </summary>
	protected static void StartUp()
	{
		Load(0);
		PlayerLoop.RunFor(StartupScene.k_LogoLength + 0.2f);
	}

	/// <summary>Runs typed commands of the start command (each followed by its frames).</summary>
	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Program.Execute(command);
	}

	protected static GameObject Object(string path) { return PlayerLoop.Find(path, true); }
	protected static T Get<T>(string path) where T : Component { return Object(path).GetComponent<T>(); }
	protected static string Text(string path) { return Get<Text>(path).text; }
}
