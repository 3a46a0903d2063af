using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The client's copy of the decisions the rules engine currently offers. The library delivers each new list
/// through the listener registered in Initialize; the helpers below query it and send the choice back by index.
/// Hidden options (set by the tutorial) are skipped unless a helper is asked to include them.
/// </summary>
public static class GameOptions
{
	// One native option record (WDGameOption): hint, id, data.
	[StructLayout(LayoutKind.Sequential)]
	private struct GameOption
	{
		public ushort selection_hint;
		public ushort selection_id;
		public uint option_data;
	}

	public static int m_OptionCount = 0;
	public static string m_OptionPrompt = string.Empty;

	private static List<GameOption> s_Options = new List<GameOption>();
	private static List<bool> s_Hidden = new List<bool>();
	private static bool s_bUpdated = false;
	// The library keeps the listener after SetGameOptionsListener returns, so it must stay referenced here.
	private static WaterdeepLib.GameOptionsListenerDelegate s_Listener = null;

	public static void Initialize()
	{
		Reset();
		s_Listener = OnGameOptionsList;
		WaterdeepLib.SetGameOptionsListener(s_Listener);
	}

	[MonoPInvokeCallback(typeof(WaterdeepLib.GameOptionsListenerDelegate))]
	private static void OnGameOptionsList(int playerID, IntPtr pOptionPrompt, int numOptions, IntPtr pOptions)
	{
		Clear();
		int size = Marshal.SizeOf(typeof(GameOption));
		for (int i = 0; i < numOptions; ++i) {
			s_Options.Add((GameOption)Marshal.PtrToStructure(IntPtr.Add(pOptions, i * size), typeof(GameOption)));
			s_Hidden.Add(false);
		}
		m_OptionCount = s_Options.Count;
		m_OptionPrompt = (pOptionPrompt != IntPtr.Zero) ? (Marshal.PtrToStringAnsi(pOptionPrompt) ?? string.Empty) : string.Empty;
		s_bUpdated = true;
	}

	private static void Clear()
	{
		s_Options.Clear();
		s_Hidden.Clear();
		m_OptionCount = 0;
		m_OptionPrompt = string.Empty;
	}

	/// <summary>
	/// True once after each new list.
	/// </summary>
	public static bool Update()
	{
		bool bUpdated = s_bUpdated;
		s_bUpdated = false;
		return bUpdated;
	}

	public static void Reset()
	{
		Clear();
		s_bUpdated = false;
	}

	public static void ResendGameOptionsList()
	{
		WaterdeepLib.ResendGameOptionsList();
	}

	public static void SetOptionHidden(int index, bool bHidden)
	{
		if (index >= 0 && index < s_Hidden.Count) {
			s_Hidden[index] = bHidden;
		}
	}

	public static bool IsOptionIndexHidden(int index)
	{
		return index < 0 || index >= s_Hidden.Count || s_Hidden[index];
	}

	public static ushort GetSelectionHintForOptionIndex(int index)
	{
		return (index >= 0 && index < s_Options.Count) ? s_Options[index].selection_hint : (ushort)0;
	}

	public static ushort GetSelectionIDForOptionIndex(int index)
	{
		return (index >= 0 && index < s_Options.Count) ? s_Options[index].selection_id : (ushort)0;
	}

	// Index of the first option matching the hint and/or id (-1 = any), or -1.
	private static int FindOption(int id, int hint, bool includeHidden)
	{
		for (int i = 0; i < s_Options.Count; ++i) {
			if ((includeHidden || !s_Hidden[i]) && (id < 0 || s_Options[i].selection_id == id) && (hint < 0 || s_Options[i].selection_hint == hint)) {
				return i;
			}
		}
		return -1;
	}

	public static int GetSelectableIndex(int id, int hint, bool includeHidden = false)
	{
		return FindOption(id, hint, includeHidden);
	}

	public static bool IsSelectableHint(int hint)
	{
		return FindOption(-1, hint, false) >= 0;
	}

	public static bool IsSelectableInstanceID(ushort id)
	{
		return FindOption(id, -1, false) >= 0;
	}

	public static bool IsSelectableInstanceIDWithHint(ushort id, ushort hint)
	{
		return FindOption(id, hint, false) >= 0;
	}

	/// <summary>
	/// selectID receives the option's data (0 for an ordinary option).
	/// </summary>
	public static bool IsSelectableInstanceIDWithHint(ushort id, ushort hint, ref int selectID)
	{
		int index = FindOption(id, hint, false);
		if (index < 0) {
			return false;
		}
		selectID = (int)s_Options[index].option_data;
		return true;
	}

	public static List<ushort> GetSelectionIDsForHint(int hint, bool includeHidden = false)
	{
		List<ushort> ids = new List<ushort>();
		for (int i = 0; i < s_Options.Count; ++i) {
			if ((includeHidden || !s_Hidden[i]) && s_Options[i].selection_hint == hint) {
				ids.Add(s_Options[i].selection_id);
			}
		}
		return ids;
	}

	public static List<ushort> GetSelectionHints(ushort id)
	{
		List<ushort> hints = new List<ushort>();
		for (int i = 0; i < s_Options.Count; ++i) {
			if (!s_Hidden[i] && s_Options[i].selection_id == id) {
				hints.Add(s_Options[i].selection_hint);
			}
		}
		return hints;
	}

	/// <summary>
	/// Sends the option at index (hidden or not).
	/// </summary>
	public static bool SelectOption(int index)
	{
		if (index < 0 || index >= s_Options.Count) {
			return false;
		}
		WaterdeepLib.SelectGameOption(index);
		OnSelected();
		return true;
	}

	private static bool SelectOptionWithData(int index, uint data)
	{
		if (index < 0 || index >= s_Options.Count) {
			return false;
		}
		WaterdeepLib.SelectGameOptionWithData(index, data);
		OnSelected();
		return true;
	}

	// The list is cleared at once, so nothing stale is offered until the library sends the next one; in a
	// tutorial the selection advances the step that asked for it.
	private static void OnSelected()
	{
		Clear();
		s_bUpdated = true;
		if (WaterdeepLib.GetIsTutorialGame()) {
			GameObject game = GameObject.Find("/WaterdeepGame");
			if (game != null) {
				game.GetComponent<WaterdeepGame>().HandleTutorialGameOptionSelection();
			}
		}
	}

	public static bool SelectOptionByHint(int hint)
	{
		return SelectOption(FindOption(-1, hint, false));
	}

	public static bool SelectOptionByHintWithData(int hint, uint data)
	{
		return SelectOptionWithData(FindOption(-1, hint, false), data);
	}

	public static bool SelectOptionByInstanceID(ushort id)
	{
		return SelectOption(FindOption(id, -1, false));
	}

	public static bool SelectOptionByInstanceIDAndHint(ushort id, ushort hint)
	{
		return SelectOption(FindOption(id, hint, false));
	}

	public static bool SelectOptionByInstanceIDAndHintWithData(ushort id, ushort hint, uint data)
	{
		return SelectOptionWithData(FindOption(id, hint, false), data);
	}
}
