/*
 * Creates, selects and deletes players through the dialogs and checks what save.sav and
 * PlayerPrefs carry to the next start, including a legacy BSON save.dat, a corrupted save.sav and
 * save writes that fail.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using UnityEngine;
using Xunit;

// Players, game mode and the save file.
public class PlayerTests
{
	static SaveData Save { get { return Main.main.SaveData; } }

	[Fact]
	public void CreatingAPlayerMakesItActiveSavesAndAsksTheGameMode()
	{
		using (GameRun run = new GameRun())
		{
			// Return confirms the name like OK: the player becomes active, save.sav is written and
			// formGameMode opens.
			string show = run.Show("type Ana", "key Return");
			Assert.Equal("Ana", Main.main.player.Name);
			Assert.True(File.Exists(Path.Combine(run.DataDir, "save.sav")));
			Assert.Contains("dialogs: formGameMode(Clone)", show);
			Assert.Contains("MainMenu/Welcome: Welcome, Ana!", run.Show("click OK"));
		}
	}

	[Fact]
	public void BlankOrTakenNamesShowTheErrorAndReturnToTheCreateDialog()
	{
		using (GameRun run = new GameRun().WithPlayer("Ana"))
		{
			// Typing a space gives a blank name; both errors lead back to formCreatePlayer and the
			// list keeps one player.
			run.Do("click ChangePlayer", "click New", "type  ");
			string show = run.Show("click OK");
			Assert.Contains("formError/message: Please enter a name.", show);
			Assert.Contains("dialogs: formCreatePlayer", run.Show("click formError/OK"));
			Assert.Contains("formError/message: A player with this name already exists.", run.Show("type Ana", "click OK"));
			Assert.Single(Save.playerList);
		}
	}

	[Fact]
	public void GameModeOkKeepsTheChoiceAndCancelPutsBackTheModeItOpenedWith()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("type Ana", "click OK", "click Relaxed", "click OK");
			Assert.Equal(GameMode.gmRelaxed, Main.main.player.GameMode);
			// Hiding formGameMode first lets ShowDialog open it again.
			Main.main.formGameMode.SetActive(false);
			GameUtils.ShowDialog(Main.main.formGameMode);
			run.Do("wait 0.5", "click Challenge");
			Assert.Equal(GameMode.gmChallenge, Main.main.player.GameMode);
			// Cancel puts back Relaxed, the mode the dialog opened with, although Challenge was
			// picked.
			run.Do("click Cancel");
			Assert.Equal(GameMode.gmRelaxed, Main.main.player.GameMode);
		}
	}

	[Fact]
	public void TheGameModeDialogShowsEachNewPlayersModeSoAPickTakes()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("type Ana", "click OK", "click Relaxed", "click OK");
			// The second player also picks Relaxed and both entries must hold it, so each new
			// player's pick takes effect.
			run.Do("click ChangePlayer", "click New", "type Bob", "click OK", "click Relaxed", "click OK");
			Assert.Equal(new[] { GameMode.gmRelaxed, GameMode.gmRelaxed }, Save.playerList.ConvertAll(p => p.GameMode));
		}
	}

	[Fact]
	public void PlayersDialogSelectsCreatesAndDeletes()
	{
		using (GameRun run = new GameRun().WithPlayer("Ana"))
		{
			run.Do("click ChangePlayer");
			// With one player Delete is refused; later, with four, New is refused.
			Assert.Contains("Delete is disabled", run.Do("click Delete"));
			run.Do("click New", "type Bob", "click OK", "click OK");
			Assert.Equal("Bob", Main.main.player.Name);
			Assert.Contains("Welcome, Ana!", run.Show("click ChangePlayer", "click Player1", "click formPlayers/OK"));
			run.Do("click ChangePlayer", "click New", "type Cy", "click OK", "click OK", "click ChangePlayer", "click New", "type Di", "click OK", "click OK");
			run.Do("click ChangePlayer");
			Assert.Contains("New is disabled", run.Do("click New"));
			// Player2 is the second in the list; Yes removes it and keeps the others in order.
			Assert.Contains("Delete player Bob?", run.Show("click Player2", "click Delete"));
			run.Do("click Yes");
			Assert.Equal(new[] { "Ana", "Cy", "Di" }, Save.playerList.ConvertAll(p => p.Name));
		}
	}

	[Fact]
	public void TheNextStartRestoresPlayersActivePlayerAndSettings()
	{
		using (GameRun run = new GameRun().WithPlayer("Ana").WithPlayer("Bob"))
		{
			// The active second player, full screen turned off with F11 and a music volume of 0.25
			// all come back on the next start, whose StartCount is 2.
			run.Do("click ChangePlayer", "click New", "type Bob", "click OK", "click OK", "key F11");
			Main.main.SetMusicVolume(0.25f);
			Main.main.Save();
			using (GameRun next = run.Restart())
			{
				Assert.Equal(new[] { "Ana", "Bob" }, Save.playerList.ConvertAll(p => p.Name));
				Assert.Equal("Bob", Main.main.player.Name);
				Assert.False(Screen.fullScreen);
				Assert.Equal(0.25f, SoundManager.GetVolumeMusic());
				Assert.Equal(2, RateControl.instance.StartCount);
			}
		}
	}

	[Fact]
	public void ALegacySaveDatIsReadAndABadSaveSavStartsANewGame()
	{
		using (GameRun run = new GameRun())
		{
			// Writes save.dat in Json.NET's BSON format; the next start greets the player stored
			// there.
			SaveData old = new SaveData { playerList = new System.Collections.Generic.List<Player> { new Player("Old") }, ActivePlayerIndex = 0 };
			using (FileStream f = File.Create(Path.Combine(run.DataDir, "save.dat")))
				new JsonSerializer().Serialize(new BsonWriter(f), old);
			using (GameRun next = run.Restart())
				Assert.Contains("Welcome, Old!", next.Do("show"));
			// A broken save.sav is logged as corrupted and the start has no players, although
			// save.dat is still in the folder.
			File.WriteAllText(Path.Combine(run.DataDir, "save.sav"), "{not json");
			using (GameRun next = run.Restart())
			{
				Assert.Contains("Corrupted Save File", next.Log);
				Assert.Empty(Save.playerList);
			}
		}
	}

	[Fact]
	public void WhenSaveSavCannotBeWrittenTheNextStartReadsThePlayerPrefsCopy()
	{
		using (GameRun run = new GameRun())
		{
			// A folder at the save.sav path makes the file write fail; the next start still finds
			// the player through the PlayerPrefs copy.
			Directory.CreateDirectory(Path.Combine(run.DataDir, "save.sav"));
			run.WithPlayer("Ana");
			using (GameRun next = run.Restart())
				Assert.Equal("Ana", Main.main.player.Name);
		}
		// A full disk: the write fails and leaves an emptied save.sav behind the PlayerPrefs copy.
		using (GameRun run = new GameRun().WithPlayer("Ana"))
		{
			string save = Path.Combine(run.DataDir, "save.sav");
			File.Delete(save);
			// A symbolic link to the Linux full device makes the write fail with "Save file not
			// written".
			File.CreateSymbolicLink(save, "/dev/full");
			run.Do("click ChangePlayer", "click New", "type Bob", "click OK", "click OK");
			Assert.Contains("Save file not written", run.Log);
			// The link is swapped for an empty file, and the next start reads the second player
			// from PlayerPrefs.
			File.Delete(save);
			File.WriteAllText(save, "");
			using (GameRun next = run.Restart())
				Assert.Equal("Bob", Main.main.player.Name);
		}
	}
}
