using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class AmbianceTests : HostTest
{
	// Runs the front end for some seconds (waits of 1 s) and gives the game time, clip and volume of each play.
	List<string> Play(float seconds, params AmbianceController.AmbientSound[] sounds)
	{
		PlayerLoop.Build(FrontEndScene.Build);
		AmbianceController ambiance = Get<AmbianceController>("/Ambiance");
		ambiance.m_minWaitTime = ambiance.m_maxWaitTime = 1f;
		ambiance.m_sounds = sounds;
		List<string> played = new List<string>();
		while (Time.time < seconds)
		{
			int before = Log.Length;
			PlayerLoop.RunFrame();
			foreach (string line in Log.Substring(before).Split('\n'))
				if (line.StartsWith("[audio] Ambiance plays ")) played.Add(Time.time.ToString("0.#", CultureInfo.InvariantCulture) + " " + line.Substring(23).Trim());
		}
		return played;
	}

	// Round 1: the temple's window (2-8) is passed over; after each pass through the list comes a 30 s wait.
	[Theory]
	[InlineData(1, "0.8")]
	[InlineData(0, "0")]
	public void ClipsOfTheRoundPlayInTurnAtTheSavedVolumeMutedWhenAmbienceIsOff(int ambient, string volume)
	{
		PlayerPrefs.SetFloat("Settings_AmbianceVolume", 0.8f);
		PlayerPrefs.SetInt("Option_Ambient", ambient);
		List<string> played = Play(40f, FrontEndScene.Sound(Assets.k_AmbienceHarbor, 1, 8), FrontEndScene.Sound(Assets.k_AmbienceTemple, 2, 8), FrontEndScene.Sound(Assets.k_AmbienceMarket, 1, 1));
		string at = " at volume " + volume;
		Assert.Equal(new[] { "1 " + Assets.k_AmbienceMarket + at, "2 " + Assets.k_AmbienceHarbor + at, "33 " + Assets.k_AmbienceHarbor + at, "34 " + Assets.k_AmbienceMarket + at }, played);
	}

	[Fact]
	public void AClipThatFailsToLoadIsPassedOverAfterFifteenSeconds()
	{
		// Each pass: the harbour plays, 1 s wait, the storm fails for 15 s, then the 30 s wait.
		List<string> played = Play(100f, FrontEndScene.Sound("Sounds/Ambience/Storm", 1, 8), FrontEndScene.Sound(Assets.k_AmbienceHarbor, 1, 8));
		string harbor = " " + Assets.k_AmbienceHarbor + " at volume 0.5";
		Assert.Equal(new[] { "1" + harbor, "47" + harbor, "93" + harbor }, played);
	}
}
