/*
 * Checks the HUD straight after start-up by issuing typed commands and then reading tray animator
 * flags, the tooltip text, the map camera's zoom and the glow images' colours.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : HostTest
{
	[Fact]
	public void TraysOpenAndClose()
	{
		StartUp();
		Animator quests = Get<Animator>("/uGui_HUD/QuestTray");
		Animator intrigue = Get<Animator>("/uGui_HUD/IntrigueTray");
		// The intrigue tray starts hidden and the quest tray open, so one handle click hides the
		// quest tray.
		Assert.True(intrigue.GetBool("isHidden"));
		Do("click /uGui_HUD/QuestTray/Handle");
		Assert.True(quests.GetBool("isHidden"));
		Do("click /uGui_HUD/QuestTray/Handle");
		Assert.False(quests.GetBool("isHidden"));
		Do("toggle /uGui_HUD/IntrigueTray/Toggle");
		Assert.False(intrigue.GetBool("isHidden"));
		Do("click /uGui_HUD/IntrigueTray/Handle");
		Assert.True(intrigue.GetBool("isHidden"));
	}

	[Fact]
	public void TooltipShowsOnceThePointerHasRestedAndReadsTapForClick()
	{
		StartUp();
		Text tip = Get<Text>("/uGui_HUD/ToolTip_Text");
		Do("press /uGui_HUD/HelpIcon", "wait 0.4");
		// The tooltip is still off after 0.4 seconds of rest and on by 0.6.
		Assert.False(tip.enabled);
		Do("wait 0.2");
		Assert.True(tip.enabled);
		Assert.Equal("Tap a tray handle to open or close the tray.", tip.text);
		Do("release");
		Assert.False(tip.enabled);
	}

	[Fact]
	public void MapZoomsByWheelAndPinchWithinItsBounds()
	{
		StartUp();
		Camera map = Get<Camera>("/Map Camera");
		Do("scroll 1");
		Assert.Equal(2.9f, map.orthographicSize, 3);
		Do("pinch -30");
		Assert.Equal(3.2f, map.orthographicSize, 3);
		for (int i = 0; i < 20; i++) Do("scroll -1");
		// Twenty scroll-outs reach the upper limit, 4.28, and a large pinch the lower one, 1.
		Assert.Equal(4.28f, map.orthographicSize, 2);
		Do("pinch 1000");
		Assert.Equal(1f, map.orthographicSize, 3);

		map.orthographic = false;
		for (int i = 0; i < 20; i++) Do("scroll -1");
		// In perspective mode the same limits apply to field of view: 66 out, 10 in.
		Assert.Equal(66f, map.fieldOfView, 3);
		Do("pinch 1000");
		Assert.Equal(10f, map.fieldOfView, 3);
	}

	[Fact]
	public void GlowImagesTakeTheGlowColourAndKeepTheirAlpha()
	{
		StartUp();
		Color a = Get<Image>("/uGui_HUD/Glow/GlowA").color;
		Color b = Get<Image>("/uGui_HUD/Glow/GlowB").color;
		// Both images take the same RGB and keep their own alpha, 0.5 and 0.25.
		Assert.Equal((1f, 0.8f, 0.2f, 0.5f), (a.r, a.g, a.b, a.a));
		Assert.Equal((1f, 0.8f, 0.2f, 0.25f), (b.r, b.g, b.b, b.a));
	}
}
