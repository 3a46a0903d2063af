/*
 * Loads a scene by its build index from a public method, and hands the native TwilightLib a
 * managed callback through which it can send debug strings back into C#.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToLevel : MonoBehaviour {
	public int levelToLoad;

	public void LoadLevel() {
		SceneManager.LoadScene(levelToLoad);
	}
}

public class TwilightDebug
{
	private const string DLL_NAME = "TwilightLib";

	// Debug printing. Add a custom debug function to the Lib
	public delegate void DebugDelegate(string str);
	/// <summary>
	/// Kept in a static field so the delegate stays reachable for the garbage collector while
	/// native code still holds the function pointer built from it.
	/// </summary>
	private static DebugDelegate dg;

	[DllImport (DLL_NAME, EntryPoint="SetDebugFunction")]
	public static extern void SetDebugFunction([MarshalAs(UnmanagedType.FunctionPtr)] DebugDelegate pDebugDelegate);
	
  	// Call this on initialization
	public static void Initialize() {
		dg = DebugCallBackFunction;
		SetDebugFunction(dg);
	}

	private static void DebugCallBackFunction(String str) {
	}
}
