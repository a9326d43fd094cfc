/*
 * Drives the game from a fresh data folder through its first seconds and checks the menu it
 * reaches, the splash timing, the full-screen keys and the quit dialog, each test reading the
 * host's printed state and log.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start, from the splash to the main menu.
public class BootTests
{
	[Fact]
	public void FirstStartOpensTheMenuWithTheCreatePlayerDialogAndNoCancel()
	{
		using (GameRun run = new GameRun())
		{
			string show = run.Do("show");
			Assert.Contains("scene: mainmenu", show);
			Assert.Contains("dialogs: formCreatePlayer", show);
			Assert.DoesNotContain("MainMenu/Play", show);
			Assert.Contains("Play takes no click: it is behind the dialog formCreatePlayer", run.Do("click Play"));
			// Cutting at "buttons:" limits the check to the listed buttons; show must contain that
			// marker or Substring throws.
			Assert.DoesNotContain("formCreatePlayer/Cancel", show.Substring(show.IndexOf("buttons:")));
			Assert.Contains("[Ads] Start", run.Log);
			Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
		}
	}

	[Fact]
	public void SplashGoesOnAfterTwoSecondsOrOnAKeyAfterOne()
	{
		Assert.Equal("loading", SceneAfterKeyAt(0.5f));
		Assert.Equal("mainmenu", SceneAfterKeyAt(1.2f));
	}

	/// <summary>
	/// Boots the host, presses Space after the given seconds and reports the scene at five seconds
	/// in total: a key at 0.5 s leaves "loading", one at 1.2 s reaches "mainmenu".
	/// </summary>
	static string SceneAfterKeyAt(float seconds)
	{
		// A fresh data folder each time, removed after, as GameRun does.
		string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		try
		{
			GameHost.Game.Boot(GameHost.Options.Parse(new[] { "--data", dir }));
			Engine.Run(seconds);
			GameHost.Game.Key("Space");
			Engine.Run(5f - seconds);
			return Engine.ActiveScene;
		}
		finally
		{
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void F11OrLeftAltEndTogglesFullScreen()
	{
		using (GameRun run = new GameRun().WithPlayer())
		{
			run.Do("key F11");
			// The game starts full screen here, so the first F11 turns it off in both the save
			// data and the screen; End alone changes nothing.
			Assert.False(Main.main.SaveData.FullScreen);
			Assert.False(Screen.fullScreen);
			run.Do("key LeftAlt+End");
			Assert.True(Main.main.SaveData.FullScreen);
			Assert.True(Screen.fullScreen);
			run.Do("key End");
			Assert.True(Screen.fullScreen);
		}
	}

	[Fact]
	public void EscapeOpensTheQuitDialogWhichClosesOrQuits()
	{
		using (GameRun run = new GameRun().WithPlayer())
		{
			Assert.Contains("dialogs: formQuitGame(Clone)", run.Show("key Escape"));
			// Removing \r lets the empty dialog list match whatever line ending show prints.
			Assert.Contains("dialogs: \n", run.Show("click Close").Replace("\r", ""));
			run.Do("key Escape", "click Quit");
			Assert.True(Engine.QuitRequested);
		}
	}
}
