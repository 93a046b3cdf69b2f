/*
 * Times the opening sequence through Play.Run. The Logo scene fades its logos in and out in turn,
 * Aviso follows and holds before fading to Controles, and the confirm button fades Controles out
 * to MainMenu. Each test starts a fresh game and reads alphas and scene names at fixed offsets.
 */
using UnityEngine;
using Xunit;

public class SplashTests
{
	[Fact]
	public void J1_TheLogosFadeInAndOutOneAfterAnotherThenTheNoticeLoads()
	{
		Play.Start();
		Assert.Equal("Logo", Application.loadedLevelName);
		Assert.Equal(0f, Play.Alpha("Logo_Studio"));
		Play.Run(1.05f);
		Assert.True(Play.Alpha("Logo_Studio") > 0.95f);
		Play.Run(2f);
		Assert.True(Play.Alpha("Logo_Studio") < 0.1f);
		Assert.Equal(0f, Play.Alpha("Parceria"));
		Play.Run(1.5f);
		Assert.True(Play.Alpha("Parceria") > 0.9f);
		Assert.Equal(0f, Play.Alpha("Logo_Game"));
		Play.Run(2f);
		Assert.True(Play.Alpha("Logo_Game") > 0.9f);
		Play.Run(2f);
		Assert.True(Play.Alpha("Logo_Game") < 0.5f);
		// Logo_Game and Parceria fade out together, so their alphas match.
		Assert.Equal(Play.Alpha("Logo_Game"), Play.Alpha("Parceria"));
		Assert.Equal("Logo", Application.loadedLevelName);
		Play.Run(0.5f);
		Assert.Equal("Aviso", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Logo_Studio"));
		Assert.NotNull(GameObject.Find("GlobalInfo"));
		// GlobalInfo carries over into Aviso with player 1's mobile joystick hidden.
		Assert.False(GlobalInfo.Instance().GetPlayer1InputKeys().joystick_mobile.gameObject.activeSelf);
	}

	[Fact]
	public void J2_TheNoticeStaysForItsTimeThenFadesToTheControlsScreen()
	{
		Play.Start();
		Play.Run(9f);
		Assert.Equal("Aviso", Application.loadedLevelName);
		Play.Run(2.5f);
		// At 11.5 s the fade has not begun. One second later it is partway, and after another
		// second the scene has changed and its fade starts clear.
		Assert.Equal(0f, Play.Alpha("Fade"));
		Play.Run(1f);
		float midway = Play.Alpha("Fade");
		Assert.InRange(midway, 0.1f, 0.9f);
		Play.Run(1f);
		Assert.Equal("Controles", Application.loadedLevelName);
		Assert.Equal(0f, Play.Alpha("Fade"));
	}

	[Fact]
	public void J3_TheConfirmButtonFadesTheControlsScreenOutToTheMainMenu()
	{
		GameHost host = Play.Start();
		Play.Run(14f);
		Assert.Equal("Controles", Application.loadedLevelName);
		Play.Run(5f);
		Assert.Equal("Controles", Application.loadedLevelName);
		// The confirm is sent twice, and the log must still show a single MainMenu scene entry.
		host.Command("send InputHudController GenericConfirmButton");
		host.Command("send InputHudController GenericConfirmButton");
		Play.Run(0.5f);
		Assert.InRange(Play.Alpha("Fade"), 0.3f, 0.7f);
		Play.Run(0.6f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Single(Play.Log.FindAll(l => l.Contains("[scene] MainMenu")));
		Assert.Empty(Engine.Exceptions);
	}
}
