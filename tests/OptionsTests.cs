/*
 * Opens the options dialog for a new player and checks that volumes, toggles, game mode and
 * language apply as soon as they change, that OK keeps them and that Cancel restores what the
 * dialog opened with.
 */
using I2.Loc;
using UnityEngine;
using Xunit;

// The options dialog and the languages.
public class OptionsTests
{
	/// <summary>
	/// Read each time, so it follows the save data of whichever run started last.
	/// </summary>
	static SaveData Save { get { return Main.main.SaveData; } }

	/// <summary>
	/// Returns a run with a player and the options dialog open; the caller disposes it.
	/// </summary>
	static GameRun OpenOptions()
	{
		GameRun run = new GameRun().WithPlayer("Ana");
		run.Do("click Options");
		return run;
	}

	[Fact]
	public void SlidersSetTheVolumesAndTheSfxButtonPlaysTheClick()
	{
		using (GameRun run = OpenOptions())
		{
			run.Do("slide MusicVolume 0.3", "slide SFXVolume 0.6");
			// Both the saved value and the sound manager are compared to three decimals.
			Assert.Equal(0.3f, Save.MusicVolume, 3);
			Assert.Equal(0.3f, SoundManager.GetVolumeMusic(), 3);
			Assert.Equal(0.6f, Save.SfxVolume, 3);
			Assert.Equal(0.6f, SoundManager.GetVolumeSFX(), 3);
			Assert.Contains("sfx-click", run.Do("click SfxSliderButton"));
		}
	}

	[Fact]
	public void TogglesAndGameModeSetTheirFieldsAtOnce()
	{
		using (GameRun run = OpenOptions())
		{
			// Each of the four toggles starts on, so one click turns it off.
			run.Do("click FullScreen", "click CustomCursor", "click ShowHelp", "click ShowHints", "click formOptions(Clone)/GameModeGroup/Relaxed");
			Assert.False(Save.FullScreen);
			Assert.False(Screen.fullScreen);
			Assert.False(Save.CustomCursor);
			Assert.False(Save.ShowHelp);
			Assert.False(Save.ShowHints);
			Assert.Equal(GameMode.gmRelaxed, Main.main.player.GameMode);
			run.Do("click formOptions(Clone)/GameModeGroup/Challenge");
			Assert.Equal(GameMode.gmChallenge, Main.main.player.GameMode);
		}
	}

	[Fact]
	public void ALanguageButtonSwitchesTheTextsAndOkSavesIt()
	{
		using (GameRun run = OpenOptions())
		{
			// The language switches before OK; the restart shows the German greeting from the
			// saved language.
			run.Do("click German");
			Assert.Equal("German", LocalizationManager.CurrentLanguage);
			Assert.Equal("German", Save.GameLanguage);
			Assert.Contains("Willkommen, Ana!", run.Show("click OK"));
			using (GameRun next = run.Restart())
				Assert.Contains("Willkommen, Ana!", next.Do("show"));
		}
	}

	[Fact]
	public void CancelRestoresWhatTheDialogOpenedWithTheLanguageIncluded()
	{
		using (GameRun run = OpenOptions())
		{
			// 0.7 is the music volume the dialog opened with.
			run.Do("click Spanish", "click ShowHints", "slide MusicVolume 0.1");
			string show = run.Show("click Cancel");
			Assert.Equal("English", LocalizationManager.CurrentLanguage);
			Assert.True(Save.ShowHints);
			Assert.Equal(0.7f, Save.MusicVolume, 3);
			Assert.Contains("Welcome, Ana!", show);
		}
	}

	[Fact]
	public void AchievementsVisitUsAndPrivacyPrintWhatTheyDo()
	{
		using (GameRun run = OpenOptions())
		{
			Assert.Contains("[Social]", run.Do("click Achievements"));
			Assert.Contains("[OpenURL] http", run.Do("click VisitUs"));
			Assert.Contains("[OpenURL] http", run.Do("click Privacy"));
		}
	}

	[Fact]
	public void AFixedGermanBuildFindsTheGermanColumn()
	{
		using (GameRun run = new GameRun().WithPlayer("Ana"))
		{
			// Sets the configured language and raises NeedUpdateTranslation; a tenth of a second
			// later the menu text is German.
			Main.main.MainConfig.GameLanguage = GameLanguage.German;
			Main.main.MainConfig.ConfiguraGameLanguage();
			Main.main.NeedUpdateTranslation = true;
			Assert.Contains("Willkommen, Ana!", run.Do("wait 0.1", "show"));
		}
	}
}
