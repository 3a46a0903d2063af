/*
 * Runs a typed command script through Program.Run and checks its log, where show prints an
 * object's state and the quit button ends the run.
 */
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
			"show /Logo\n" +
			"wait 2.2\n" +
			"show /FrontEnd/Background_Classic\n" +
			"click /FrontEnd/MainMenu/Buttons/RulebookButton\n" +
			"show /FrontEnd/Rulebook/Classic\n" +
			"click /FrontEnd/Rulebook/BackButton\n" +
			"wait 1\n" +
			"click /FrontEnd/MainMenu/Buttons/QuitButton\n" +
			"show /FrontEnd\n"));
		Assert.Contains("/Logo: active", Log);
		Assert.Contains("/FrontEnd/Background_Classic: active", Log);
		Assert.Contains("/FrontEnd/Rulebook/Classic: active isHidden=false", Log);
		// The log ends at the quit, so the trailing show /FrontEnd is never run.
		Assert.EndsWith("> click /FrontEnd/MainMenu/Buttons/QuitButton\nApplication.Quit: the program ends\n", Log.Replace("\r", ""));
	}
}
