using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : HostTest
{
	[Fact]
	public void StartCommandShowsTheFrontEndAndRunsTypedCommandsUntilQuit()
	{
		PlayerLoop.Reset();
		Program.Run(new StringReader(
			"show /FrontEnd/MainMenu/Background_Classic\n" +
			"click /FrontEnd/MainMenu/RulebookButton\n" +
			"show /FrontEnd/Rulebook\n" +
			"click /FrontEnd/Rulebook/BackButton\n" +
			"wait 1\n" +
			"click /FrontEnd/MainMenu/QuitButton\n" +
			"show /FrontEnd\n"));
		Assert.Contains("/FrontEnd/MainMenu/Background_Classic: active", Log);
		Assert.Contains("/FrontEnd/Rulebook: active isHidden=false interactable", Log);
		Assert.EndsWith("> click /FrontEnd/MainMenu/QuitButton\nApplication.Quit: the program ends\n", Log.Replace("\r", ""));
	}
}
