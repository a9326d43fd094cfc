/*
 * Starts levels through Level.Start and checks the move limit with extra moves, the in-level menu
 * and its help pages, the timed help popups, skipping to the results count-up and the cheat keys.
 * Tests set player and board values directly, advance the game with waits and read the dialog line
 * of show to see which dialog is up.
 */
using Match3Board;
using UnityEngine;
using Xunit;

// The level's moves, menu, help and results.
public class LevelTests
{
	/// <summary>
	/// Returns only the "dialogs:" line of show, up to its newline; show must contain that line
	/// with a newline after it.
	/// </summary>
	static string Dialogs(GameRun run, params string[] commands)
	{
		string show = run.Show(commands);
		int i = show.IndexOf("dialogs:");
		return show.Substring(i, show.IndexOf('\n', i) - i);
	}

	[Fact]
	public void ChallengeMovesRunOutThenExtraMovesOrRestartAndRelaxedHasNoLimit()
	{
		// With 8 extra moves the out-of-moves dialog offers 5 and 3 remain after use; the next
		// test shows that with only 2 left it offers 2.
		using (GameRun run = Level.Start(MatchMode.mmPop, 1, "", "4,5,red"))
		{
			Main.main.player.ExtraMoves = 8;
			Assert.Contains("Moves/left: 29", run.Show("tap 4 5"));
			// Setting one move left opens no dialog at once; it appears within three seconds.
			Level.B.Info.TotalMovimentos = 1;
			Assert.Equal("dialogs: ", Dialogs(run));
			run.Do("wait 3");
			Assert.Contains("formNoMovesLeft/text: Out of moves! You have 8 extra moves. Use 5?", run.Do("show"));
			// A tap while the dialog is up plays no wrong-move sound.
			Assert.DoesNotContain("sfx-wrong-move", run.Do("tap 3 3"));
			string show = run.Show("click UseExtraMoves", "wait 0.5");
			Assert.Contains("labelExtraMoves: +5 extra moves", show);
			Assert.Contains("Moves/left: 5", show);
			Assert.Equal(3, Main.main.player.ExtraMoves);
			Assert.Equal("dialogs: ", Dialogs(run));

			// With no extra moves the dialog fornNoMovesLeftNoExtraMoves comes up instead, with a
			// Village button.
			Main.main.player.ExtraMoves = 0;
			Level.B.Info.TotalMovimentos = 1;
			run.Do("wait 2.5");
			show = run.Do("show");
			Assert.Contains("dialogs: fornNoMovesLeftNoExtraMoves", show);
			Assert.Contains("fornNoMovesLeftNoExtraMoves/Village", show);
			Board old = Level.B;
			// Relaxed mode set before Restart holds for the new board: zero moves opens no dialog,
			// the move counter is hidden and a tap plays the wrong-move sound.
			Main.main.player.GameMode = GameMode.gmRelaxed;
			run.Do("click Restart", "wait 4");
			Assert.NotSame(old, Level.B);
			run.Do("click Start", "wait 2.6");
			Level.B.Info.TotalMovimentos = 0;
			run.Do("wait 2.5");
			Assert.Equal("dialogs: ", Dialogs(run));
			Assert.False(LevelInterface.instance.GetComponentInChildren<interfaceMovements>().labelMoviments.GetComponent<Renderer>().enabled);
			Assert.Contains("sfx-wrong-move", run.Do("tap 3 3"));
		}
	}

	[Fact]
	public void OutOfMovesWithTwoExtraMovesUsesTwo()
	{
		using (GameRun run = Level.Start(MatchMode.mmPop))
		{
			Main.main.player.ExtraMoves = 2;
			Level.B.Info.TotalMovimentos = 0;
			Assert.Contains("You have 2 extra moves. Use 2?", run.Show("wait 3"));
			string show = run.Show("click UseExtraMoves", "wait 0.5");
			Assert.Contains("labelExtraMoves: +2 extra moves", show);
			Assert.Contains("Moves/left: 2", show);
			Assert.Equal(0, Main.main.player.ExtraMoves);
		}
	}

	[Fact]
	public void MenuOpensOptionsPagedGameHelpRestartAndTheVillage()
	{
		using (GameRun run = Level.Start(MatchMode.mmPop))
		{
			// Each step expects exactly one listed dialog, so Cancel and Close must return to
			// formMenu.
			Assert.Equal("dialogs: formMenu", Dialogs(run, "click Menu"));
			Assert.Equal("dialogs: formOptions(Clone)", Dialogs(run, "click Options"));
			run.Do("click Cancel", "wait 0.5");
			Assert.Equal("dialogs: formMenu", Dialogs(run));
			string show = run.Show("click GameHelp");
			Assert.Contains("dialogs: formGameHelp", show);
			Assert.Contains("formGameHelp/version: Version 2.9", show);
			Assert.Contains("page1: Match three or more", show);
			// Two Next clicks reach page3 and hide page1; Prior goes back to page2.
			show = run.Show("click Next", "click Next");
			Assert.Contains("page3: Match five", show);
			Assert.DoesNotContain("page1:", show);
			Assert.Contains("page2:", run.Show("click Prior"));
			run.Do("click Close", "wait 0.5");
			Assert.Equal("dialogs: formMenu", Dialogs(run));
			// After the menu closes, Escape opens it again.
			run.Do("click Close", "wait 0.5", "key Escape");
			Assert.Equal("dialogs: formMenu", Dialogs(run));
			Board old = Level.B;
			run.Do("click Restart", "wait 4");
			Assert.NotSame(old, Level.B);
			Assert.Equal("scene1", Engine.ActiveScene);
			run.Do("click Start", "wait 2", "click Menu", "click Village", "wait 3");
			Assert.Equal("village", Engine.ActiveScene);
		}
	}

	[Fact]
	public void HelpPopupsShowTheFirstUnseenOneOnceEveryThreeSeconds()
	{
		using (GameRun run = Level.Start(MatchMode.mmSwap))
		{
			// With ShowHelp on, no popup is up at 2.5 s and the first is up by 3.5 s; the next
			// comes 3.5 s after Close.
			Main.main.SaveData.ShowHelp = true;
			run.Do("wait 2.5");
			Assert.Equal("dialogs: ", Dialogs(run));
			string show = run.Show("wait 1");
			Assert.Contains("dialogs: formHelpVideo", show);
			Assert.Contains("formHelpVideo/text: Swap two neighbouring pieces", show);
			run.Do("click Close", "wait 3.5");
			show = run.Do("show");
			Assert.Contains("formHelp/text: These are the level goals.", show);
			Assert.True(LevelInterface.instance.formHelp.ArrowTaskBar.gameObject.activeSelf);
			// Clicking ShowHelp turns SaveData.ShowHelp off, so no popup follows; the seen flags
			// are still set on the next start.
			run.Do("click ShowHelp", "click Close", "wait 4");
			Assert.False(Main.main.SaveData.ShowHelp);
			Assert.Equal("dialogs: ", Dialogs(run));
			using (GameRun next = run.Restart())
				Assert.True(Main.main.player.Messages.helpswapmode && Main.main.player.Messages.helptaskbar);
		}
		using (GameRun run = Level.Start(MatchMode.mmSwap, 3))
		{
			PlayerMessages m = Main.main.player.Messages;
			// With the four earlier flags marked seen, level 3 shows the box help first and sets
			// helpbox.
			m.helpswapmode = m.helptaskbar = m.helpgoldentile = m.helprotate = true;
			Main.main.SaveData.ShowHelp = true;
			Assert.Contains("formHelpVideo/text: Make matches next to a box to break it.", run.Show("wait 3.5"));
			Assert.True(m.helpbox);
		}
	}

	[Fact]
	public void SkipCompletesTheLevelCountsUpTheResultsAndContinueReturnsToTheVillage()
	{
		using (GameRun run = Level.Start(MatchMode.mmPop, 2))
		{
			// Skip completes level 2 at once and raises the player to level 3; within 2.5 s the
			// tile at 6,6 has faded to alpha 0.
			run.Do("click Skip");
			Assert.Equal(BoardStatus.bsCompleted, Level.B.Status);
			Assert.Equal(3, Main.main.player.Level);
			run.Do("wait 2.5");
			Assert.Equal(0f, Level.B.Tabs[6, 6].TabSprite.color.a);
			Assert.Equal("dialogs: formLevelCompleted", Dialogs(run));
			// During the count-up Continue is absent and gold is still 0; 5.5 s later the results
			// read 35 moves, 5 gold tiles, 250 gold and 2%, and the player holds 250.
			Assert.Null(GameHost.Game.Find("Continue"));
			Assert.Equal(0, Main.main.player.Gold);
			string show = run.Show("wait 5.5");
			Assert.Contains("formLevelCompleted/MovementsRemain: 35", show);
			Assert.Contains("formLevelCompleted/GoldTile: 5", show);
			Assert.Contains("formLevelCompleted/TotalGold: 250", show);
			Assert.Contains("formLevelCompleted/PercentCompleted: 2%", show);
			Assert.Equal(250, Main.main.player.Gold);
			Assert.Equal(1, Main.main.SaveData.Statistics.LevelsCompleted);
			run.Do("click Continue", "wait 3");
			Assert.Equal("village", Engine.ActiveScene);
			// Level and gold survive the next start.
			using (GameRun next = run.Restart())
			{
				Assert.Equal(3, Main.main.player.Level);
				Assert.Equal(250, Main.main.player.Gold);
			}
		}
	}

	[Fact]
	public void CheatKeysCompleteTheLevelFillThePowersShowAHintAndAddGoldInTheVillage()
	{
		// The --cheats argument enables the keys: H animates the piece at 4,5, P fills both powers
		// to their unlock values and N completes the level.
		using (GameRun run = Level.Start(MatchMode.mmPop, 1, "--cheats", "4,5,red"))
		{
			Main.main.player.GameMode = GameMode.gmRelaxed;
			run.Do("key H");
			Assert.True(LeanTween.isTweening(Level.At(4, 5).gameObject));
			run.Do("key P");
			Powers p = Main.main.player.Powers;
			Assert.Equal(p.KatanaToUnlock, p.KatanaPower);
			Assert.Equal(p.DragonToUnlock, p.DragonPower);
			run.Do("key N", "wait 8");
			Assert.Contains("formLevelCompleted/MovementsRemain: Relaxed", run.Do("show"));
			// These two message values are set before Continue; in the village G brings gold to
			// 500 and F opens guiSelectLevel.
			Main.main.player.Messages.Welcome = 4;
			Main.main.player.Messages.FirstBuilding = true;
			run.Do("click Continue", "wait 3", "key G");
			Assert.Equal(500, Main.main.player.Gold);
			Assert.Equal("dialogs: guiSelectLevel", Dialogs(run, "key F", "wait 0.5"));
		}
	}
}
