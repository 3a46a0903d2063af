/*
 * Checks small utilities on the host: the IAP name hash string, ResourceManager's cache and
 * warnings, the event system's pointer data, and the native debug callback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class UtilityTests : HostTest
{
	[Fact]
	public void IapNameHashIsDjb2InSixteenHexDigits()
	{
		// djb2 of "A" is 5381 * 33 + 65 = 177638, which is hex 2B5E6, padded with zeros to sixteen
		// digits.
		Assert.Equal("000000000002B5E6", ObfuscateIAPName.CreateHashString("A"));
	}

	[Fact]
	public void ResourceManagerCachesALoadedPrefabAndWarnsOnEachMissingLoad()
	{
		Load(0);
		ResourceManager resources = Get<ResourceManager>("/ResourceManager - Startup");
		GameObject prefab = new GameObject("Card");
		Resources.Register("Cards/Card", prefab);
		Assert.Same(prefab, resources.LoadResource("Cards/Card"));
		// A second registration under the same path is not seen, because the first loaded prefab
		// stays cached.
		Resources.Register("Cards/Card", new GameObject("Other"));
		Assert.Same(prefab, resources.LoadResource("Cards/Card"));

		// A missing path is not cached, so each load warns again: two loads give two warnings.
		Assert.Null(resources.LoadResource("Cards/Missing"));
		Assert.Null(resources.LoadResource("Cards/Missing"));
		Assert.Equal(2, Regex.Matches(Log, "Warning: Unable to load resource at path: Cards/Missing").Count);
	}

	[Fact]
	public void PointerDataIsTheInputModulesLeftMouseEntry()
	{
		StartUp();
		StandaloneInputPointerAccess input = Get<StandaloneInputPointerAccess>("/EventSystem");
		// Before any click the input module has no left-mouse entry, so the lookup throws.
		Assert.Throws<KeyNotFoundException>(() => input.GetPointerData());
		Do("click /FrontEnd/MainMenu/Buttons/ExtrasButton");
		Assert.Same(Object("/FrontEnd/MainMenu/Buttons/ExtrasButton"), input.GetPointerData().pointerPress);
	}

	[DllImport("TwilightLib")]
	static extern int DebugPrint(string text);

	[Fact]
	public void TwilightDebugRegistersACallbackThatOutlivesACollection()
	{
		// With the callback cleared, DebugPrint returns 0. After Initialize and a full collection
		// it returns 1, so the registered delegate stayed alive.
		TwilightDebug.SetDebugFunction(null);
		Assert.Equal(0, DebugPrint("no callback"));
		TwilightDebug.Initialize();
		GC.Collect();
		GC.WaitForPendingFinalizers();
		Assert.Equal(1, DebugPrint("to the callback"));
	}
}
