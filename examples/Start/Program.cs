/*
 * Runs the project from a text script: Setup registers the scenes in build order and then the
 * resources and cards, and Run loads scene 0, runs a frame, then sends each non-blank line not
 * starting with # to Execute until input ends, the line quit, or a quit request from the game.
 * Execute takes a command word with Next, finds objects with Find, acts through PointerInput,
 * Input or the UI components, and then runs one shared frame; key, frames, wait, show and unknown
 * commands return before that frame. Show prints one object's state for checking results.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: what Unity does for the project. It registers the scenes and resources, loads build index 0, then reads
/// one typed command a line from standard input and runs a frame after each (see README.md for the commands).
/// </summary>
public static class Program
{
	/// <summary>
	/// Always returns 0; problems show only as printed lines or as thrown exceptions.
	/// </summary>
	public static int Main(string[] args)
	{
		Run(Console.In);
		return 0;
	}

	/// <summary>The scenes in build order, and the resources.</summary>
	public static void Setup()
	{
		// Registration order fixes the build indices, so the startup scene must come first for
		// LoadScene(0) in Run.
		SceneManager.RegisterScene(StartupScene.k_Name, StartupScene.Build);
		SceneManager.RegisterScene(FrontEndScene.k_Name, FrontEndScene.Build);
		SceneManager.RegisterScene(GameScene.k_Name, GameScene.Build);
		Assets.Register();
		GameScene.RegisterCards();
	}

	public static void Run(TextReader input)
	{
		Setup();
		SceneManager.LoadScene(0);
		// One frame runs before any input, so the loaded scene has had a frame before the first
		// command looks for objects.
		PlayerLoop.RunFrame();
		string line;
		// quitRequested is checked before each read, so a command that makes the game quit ends
		// the loop without reading another line.
		while (!PlayerLoop.quitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are script comments: skipped without being
			// echoed.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// quit is echoed but never reaches Execute, so no frame runs for it.
			if (line == "quit") break;
			Execute(line);
		}
		if (PlayerLoop.quitRequested) Console.WriteLine("Application.Quit: the program ends");
	}

	/// <summary>One typed command, then the frames it runs.</summary>
	public static void Execute(string line)
	{
		string rest = line;
		string command = Next(ref rest);
		// path is everything after the command, trimmed and unquoted, which suits one-argument
		// commands; two-argument commands read rest again. Example: click "Canvas/Ok Button" gives
		// command click and path Canvas/Ok Button.
		string path = rest.Trim().Trim('"');
		switch (command)
		{
			case "click": Gesture(path, PointerInput.Click); break;
			case "press": Gesture(path, PointerInput.Press); break;
			case "release": PointerInput.Release(); break;
			case "toggle":
				Toggle toggle = Find<Toggle>(path);
				if (toggle == null) break;
				if (toggle.IsActive() && toggle.IsInteractable()) toggle.isOn = !toggle.isOn;
				else Console.WriteLine(path + ": not interactable");
				break;
			case "slide":
				// The path is read again with Next so a quoted path with spaces works, and what
				// follows is the value. Example: slide "Options/Music" 0.5 sets the slider to 0.5.
				path = Next(ref rest);
				Slider slider = Find<Slider>(path);
				if (slider == null) break;
				if (slider.IsActive() && slider.IsInteractable()) slider.value = Number(rest.Trim());
				else Console.WriteLine(path + ": not interactable");
				break;
			case "type":
				path = Next(ref rest);
				InputField field = Find<InputField>(path);
				if (field == null) break;
				field.text = rest.Trim();
				// The text is set directly, so onEndEdit is raised by hand for listeners to see a
				// finished edit.
				field.onEndEdit.Invoke(field.text);
				break;
			case "drag":
				// The drop target is found when the drop happens (an action banner shows once the drag begins).
				GameObject from = Find(Next(ref rest)), to = PlayerLoop.Find(rest.Trim().Trim('"'), true);
				// The target search includes inactive objects; a missing source is reported by
				// Find instead.
				if (to == null) Console.WriteLine(rest.Trim().Trim('"') + ": no object");
				if (from != null && to != null && !PointerInput.Drag(from, to)) Console.WriteLine("drag: the source is not hit");
				break;
			case "key":
				// KEY or Shift+KEY: pressed for one frame (the frame below), then released.
				KeyCode[] keys = Array.ConvertAll(path.Split('+'), k => (KeyCode)Enum.Parse(typeof(KeyCode), k == "Shift" ? "LeftShift" : k));
				// Example: key Shift+Tab parses to LeftShift and Tab, and both are held for one
				// frame; a name that is not a KeyCode makes Enum.Parse throw.
				foreach (KeyCode key in keys) Input.PressKey(key);
				PlayerLoop.RunFrame();
				foreach (KeyCode key in keys) Input.ReleaseKey(key);
				// Returns so the shared frame at the end does not add a second frame.
				return;
			case "background":
				// The app goes to the background and comes back: no frame runs in between.
				PlayerLoop.SendApplicationPause(true);
				PlayerLoop.SendApplicationPause(false);
				break;
			case "scroll": Input.SetAxis("Mouse ScrollWheel", Number(path)); break;
			case "pinch":
				// Two fingers 1000 pixels apart move PIXELS further apart (a negative value brings them together).
				float half = Number(path) / 2f;
				Input.SetTouches(
					new Touch { position = new Vector2(-half, 0f), deltaPosition = new Vector2(-half, 0f) },
					new Touch { position = new Vector2(1000f + half, 0f), deltaPosition = new Vector2(half, 0f) });
				break;
			// These run their own frames, so they return; the cast truncates, so frames 2.7 runs
			// 2.
			case "frames": PlayerLoop.RunFrames((int)Number(path)); return;
			case "wait": PlayerLoop.RunFor(Number(path)); return;
			case "show": Show(path); return;
			default: Console.WriteLine("unknown command: " + command); return;
		}
		// The one frame every other command gets after acting.
		PlayerLoop.RunFrame();
	}

	/// <summary>
	/// Takes the next word from rest: up to the closing quote if it starts with a quote, otherwise
	/// up to the next space; rest becomes what follows. Example: "A B" 3 gives A B and leaves " 3".
	/// An unclosed quote takes all that follows it; empty rest gives an empty word.
	/// </summary>
	static string Next(ref string rest)
	{
		rest = rest.TrimStart();
		int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
		if (end < 0) end = rest.Length;
		string word = rest.StartsWith("\"") ? rest.Substring(1, Math.Max(0, end - 1)) : rest.Substring(0, end);
		rest = end + 1 < rest.Length ? rest.Substring(end + 1) : "";
		return word;
	}

	/// <summary>
	/// Invariant culture, so 0.5 parses the same under any locale; text that is not a number
	/// throws.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Returns only active objects; on a miss, the search that includes inactive objects decides
	/// whether the message says inactive or no object.
	/// </summary>
	static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null) Console.WriteLine(path + (PlayerLoop.Find(path, true) != null ? ": inactive" : ": no object"));
		return go;
	}

	static T Find<T>(string path) where T : Component
	{
		GameObject go = Find(path);
		T component = go != null ? go.GetComponent<T>() : null;
		if (go != null && component == null) Console.WriteLine(path + ": no " + typeof(T).Name);
		return component;
	}

	static void Gesture(string path, Func<GameObject, bool> gesture)
	{
		GameObject go = Find(path);
		// A false result from the gesture is printed as not hit.
		if (go != null && !gesture(go)) Console.WriteLine(path + ": not hit (a CanvasGroup above it lets raycasts through)");
	}

	/// <summary>
	/// Up to three decimals with trailing zeros dropped: 0.5 prints 0.5 and 1 prints 1.
	/// </summary>
	static string F(float v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }

	/// <summary>The object's active state, then what its components show.</summary>
	static void Show(string path)
	{
		// Inactive objects are found too, so hidden objects can still be shown.
		GameObject go = PlayerLoop.Find(path, true);
		if (go == null) { Console.WriteLine(path + ": no object"); return; }
		StringBuilder s = new StringBuilder(path + ": " + (go.activeInHierarchy ? "active" : "inactive"));
		if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == go) s.Append(" selected");
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Text text) s.Append(" text=\"" + text.text + "\"" + (text.enabled ? "" : " (hidden)"));
			else if (c is Image image) s.Append(" color=" + F(image.color.r) + "," + F(image.color.g) + "," + F(image.color.b) + "," + F(image.color.a) + (image.enabled ? "" : " (hidden)"));
			else if (c is Toggle toggle) s.Append(toggle.isOn ? " on" : " off");
			else if (c is CanvasGroup group) s.Append(group.interactable ? " interactable" : " not-interactable");
			else if (c is Camera camera) s.Append(camera.orthographic ? " size=" + F(camera.orthographicSize) : " fov=" + F(camera.fieldOfView));
			else if (c is AudioSource audio) s.Append(" volume=" + F(audio.volume));
			else if (c is Animator animator)
				foreach (var p in animator.GetParameterValues())
					s.Append(" " + p.Key + "=" + (p.Value is float f ? F(f) : p.Value.ToString().ToLowerInvariant()));
			// Checked outside the else chain, so a Toggle also gets not-interactable after its on
			// or off.
			if (c is Selectable selectable && !selectable.IsInteractable()) s.Append(" not-interactable");
		}
		Console.WriteLine(s);
	}
}
