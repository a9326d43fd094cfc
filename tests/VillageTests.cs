/*
 * Drives the village scene end to end through a scripted GameRun, which takes clicks, key presses
 * and waits. Each test prepares Main.main.player before pressing Play, then checks the active
 * scene, which objects are found, label texts, the dialog list and the save file on disk. Enter,
 * Quiet and Bought build the starting state, and Active, Text and Save read results back. State is
 * set before "click Play" because the tests expect the village to read it on entry. Later changes
 * are made between steps and only checked after a wait. Each test disposes its run through a using
 * block.
 */
using System;
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

public class VillageTests
{
	/// <summary>A new player "Ana" (intro seen), `setup` applied, then Play on the main menu: the village is up.</summary>
	static GameRun Enter(Action<Player> setup = null)
	{
		GameRun run = new GameRun().WithPlayer();
		// Without this, Play opens the intro scene instead, as the first test shows, and the
		// "village" assertion below would fail.
		Main.main.player.Messages.IntroGame = true;
		// Runs after IntroGame is set and before Play, so a setup can still override IntroGame and
		// the village sees the final state when it loads.
		if (setup != null) setup(Main.main.player);
		run.Do("click Play", "wait 5");
		Assert.Equal("village", Engine.ActiveScene);
		return run;
	}

	/// <summary>No guide messages pending: the tour done, the first-building hint given, goals 2..20 told and done.</summary>
	static void Quiet(Player p)
	{
		// Left at its new-player value, entry plays a four-message tour (geisha, samurai, samurai,
		// geisha), as the welcome test shows.
		p.Messages.Welcome = 4;
		p.Messages.FirstBuilding = true;
		// Skip(1) leaves Goals[0] untouched. With 20 goals, indices 1 to 19 (goal2 to goal20) are
		// marked told and done, and tests that need the first goal settled set it themselves.
		foreach (PlayerGoals g in p.Messages.Goals.Skip(1)) g.DialogDisplayed = g.ObjectiveCompleted = true;
	}

	static void Bought(Player p, params int[] buildings)
	{
		// Each number n becomes a visible entry named "building" + n, so Bought(p, 2, 3) adds
		// building2 and building3. The save file later holds entries in this form as JSON.
		foreach (int n in buildings) p.VillageSaveList.Add(new VillageSave { Objeto = "building" + n, Visible = true });
	}

	/// <summary>
	/// Tests read a null from Game.Find as "not shown", so an inactive object and a missing one
	/// look the same here.
	/// </summary>
	static bool Active(string path) { return Game.Find(path) != null; }
	/// <summary>
	/// Calls GetComponent on the result of Game.Find without a null check, so the object at the
	/// path must exist.
	/// </summary>
	static string Text(string path) { return Game.Find(path).GetComponent<TMPro.TMP_Text>().text; }
	/// <summary>
	/// The file is read as raw text, so checks match JSON fragments such as "\"Gold\":777" and not
	/// parsed values.
	/// </summary>
	static string Save(GameRun run) { return File.ReadAllText(Path.Combine(run.DataDir, "save.sav")); }

	[Fact]
	public void FirstPlayRunsTheIntroThenTheVillage_SkipAndEscapeLeaveIt_LaterPlayGoesStraightToTheVillage()
	{
		// Enter is not used here because IntroGame stays at its new-player value, so Play leads to
		// the intro.
		using (GameRun run = new GameRun().WithPlayer())
		{
			Quiet(Main.main.player);
			run.Do("click Play", "wait 2.5");
			Assert.Equal("intro", Engine.ActiveScene);
			Intro intro = UnityEngine.Object.FindObjectOfType<Intro>();
			// The Skip button is expected at x 300 during the first part, and at x 0 once
			// FirstIntro is inactive.
			Assert.Equal(300f, intro.BtSkip.transform.position.x);
			string show = run.Show("wait 2");
			Assert.Contains("intro1/caption1: Long ago", show);
			Assert.DoesNotContain("caption2", show);
			Assert.Contains("intro2/caption3: Only a geisha", run.Show("wait 7"));
			Assert.False(intro.FirstIntro.gameObject.activeSelf);
			Assert.Equal(0f, intro.BtSkip.transform.position.x, 1);
			Assert.Contains("intro3/caption6: Now the village", run.Show("wait 11"));
			run.Do("wait 8");
			Assert.Equal("village", Engine.ActiveScene);

			// Once the intro has finished, later Play clicks go straight to the village without
			// touching IntroGame.
			run.Do("wait 1", "click Menu", "click MainMenu", "wait 3", "click Play", "wait 3");
			Assert.Equal("village", Engine.ActiveScene);

			// Resetting the flag makes the next Play run the intro again, so that Skip can be
			// tested.
			Main.main.player.Messages.IntroGame = false;
			run.Do("click Menu", "click MainMenu", "wait 3", "click Play", "wait 3", "click Skip", "wait 3");
			Assert.Equal("village", Engine.ActiveScene);
			// Reset again before the next Play, so the intro runs once more and Escape can be
			// tested on it.
			Main.main.player.Messages.IntroGame = false;
			run.Do("click Menu", "click MainMenu", "wait 3", "click Play", "wait 3", "key Escape", "wait 3");
			Assert.Equal("mainmenu", Engine.ActiveScene);
		}
	}

	[Fact]
	public void EnteringShowsTheBoughtBuildingsAndTheLabels_ABuildingClickShowsItsHint()
	{
		// 1234 gold is expected as "00001234", zero-padded to eight digits.
		using (GameRun run = Enter(p => { Quiet(p); p.Level = 5; p.Gold = 1234; p.ExtraMoves = 7; Bought(p, 2); }))
		{
			Assert.True(Active("building2"));
			Assert.False(Active("building1") || Active("building3"));
			// A bought building's buy spot has its collider off and shows a Check mark.
			Assert.False(Game.Find("buy2").GetComponent<Collider>().enabled);
			Assert.True(Active("buy2/Check"));
			Assert.Equal("5", Text("ToolBarUp/Level"));
			Assert.Equal("00001234", Text("ToolBarUp/Gold"));
			Assert.Equal("7", Text("ToolBarUp/ExtraMoves"));

			// The Close click and half-second wait clear whatever is open on entry, so the click
			// can reach building2.
			string show = run.Show("click Close", "wait 0.5", "click building2");
			Assert.Contains("formHint/title: Fisherman's hut", show);
			Assert.Contains("formHint/text: The old fisherman knows every wave.", show);
			Assert.Equal("building2", Village.instance.Hint.hintSprite.CurrentSprite.name);

			// Any level over 100 shows "Free play". The short wait lets the toolbar pick up the
			// change.
			Main.main.player.Level = 101;
			run.Do("wait 0.1");
			Assert.Equal("Free play", Text("ToolBarUp/Level"));
		}
	}

	[Fact]
	public void ANewPlayerGetsTheWelcomeTourOneMessageAtATime_ThenTheFirstBuildingHintAfterLevel1()
	{
		// No setup here, so Welcome is at its new-player value and the tour starts on entry.
		using (GameRun run = Enter())
		{
			Assert.Contains("formGeisha/text: Welcome to our village, Ana!", run.Show());
			Assert.Contains("formSamurai/text: Ana, I am the samurai", run.Show("click Close", "wait 1"));
			string show = run.Show("click Close", "wait 1");
			Assert.Contains("formSamurai/text: Click the goals button", show);
			Assert.Contains("dialogs: formSamurai", show);
			Assert.True(Active("ArrowGoal"));
			Assert.Contains("formGeisha/text: Ana, play levels to earn gold", run.Show("click Close", "wait 1"));
			Assert.True(Active("ArrowPlay"));
			run.Do("click Close", "wait 2");
			Assert.False(Village.instance.formGeisha.isVisible() || Village.instance.formSamurai.isVisible());

			// Raising the level to 2 means level 1 is done, and after a wait the first-building
			// message and arrow appear.
			Main.main.player.Level = 2;
			Assert.Contains("formGeisha/text: Well done, Ana!", run.Show("wait 1"));
			Assert.True(Active("ArrowFirstBuilding"));
		}
	}

	[Fact]
	public void BuyShowsTheOffer_BuyingPaysRevealsSavesAndUnlocksKatana()
	{
		using (GameRun run = Enter(p => { Quiet(p); p.Gold = 250; }))
		{
			// 250 gold is not enough for building3: the offer shows InsufficientGold and has no
			// Buy button.
			run.Do("click buy3");
			Assert.True(Active("formBuy/InsufficientGold"));
			Assert.False(Active("formBuy/Buy"));

			string show = run.Show("click Close", "click buy1");
			Assert.Contains("formBuy/title: Rice field", show);
			Assert.Contains("formBuy/text: Feeds the village. The farmers give you a katana.", show);
			Assert.Contains("formBuy/BuyExtraMoves/label: +1 extra moves", show);
			Assert.Contains("formBuy/UnlockPower/label: Unlocks the Katana power", show);
			Assert.Contains("formBuy/Price: 100", show);
			Assert.Equal("icon1", Village.instance.Buy.BuySprite.CurrentSprite.name);
			Assert.False(Active("formBuy/InsufficientGold"));

			// Price 100 taken from 250 leaves 150. ExtraMoves goes from 0 to 1, matching the "+1
			// extra moves" label.
			run.Do("click Buy", "wait 3");
			Assert.Equal(150, Main.main.player.Gold);
			Assert.Equal(1, Main.main.player.ExtraMoves);
			// The building is expected to appear only after construction, and the save is checked
			// only after that.
			run.Do("wait 9");
			Assert.True(Active("building1"));
			Assert.Contains("{\"Objeto\":\"building1\",\"Visible\":true}", Save(run));
			Assert.Contains("formHint/title: Goal completed!", run.Show());
			Assert.Contains("formSamurai/text: Your first building is ready, Ana!", run.Show("click Close", "wait 1"));
			Assert.True(Main.main.player.Powers.KatanaUnlocked);
		}
	}

	[Fact]
	public void BoughtBt2ToBt4UnlockShurikenKunaiAndDragon()
	{
		// Unlocks are expected straight from the bought list on entry: buildings 2 to 4 give their
		// powers, and building1 (Katana) is not bought.
		using (GameRun run = Enter(p => { Quiet(p); Bought(p, 2, 3, 4); }))
		{
			Powers powers = Main.main.player.Powers;
			Assert.True(powers.ShurikenUnlocked && powers.KunaiUnlocked && powers.DragonUnlocked);
			Assert.False(powers.KatanaUnlocked);
		}
	}

	[Fact]
	public void AnAffordableGroupHidesPlayUntilBuilt_AFinishedGroupBringsItsMessageAndTheNextPanel()
	{
		// FirstBuildingCompleted and Goals[0] are set so that earlier messages do not queue ahead
		// of the group message. With 1 to 3 bought, 400 gold covers building4.
		using (GameRun run = Enter(p => { Quiet(p); p.Messages.FirstBuildingCompleted = true; p.Messages.Goals[0].ObjectiveCompleted = true; p.Gold = 400; Bought(p, 1, 2, 3); }))
		{
			Assert.Contains("formGeisha/text: You have enough gold for the whole first district.", run.Show());
			Assert.False(Village.instance.guiPlayVisible);
			// "wait 12" covers building4's construction and the group check that follows.
			run.Do("click Close", "wait 1", "click buy4", "click Buy", "wait 12");
			Assert.Contains("formGeisha/text: The first district is complete!", run.Show());
			Assert.True(Village.instance.guiPlayVisible);
			run.Do("click Close", "wait 3");
			Assert.True(Active("Group2/buy5"));
			Assert.False(Active("Group1"));
		}
	}

	[Fact]
	public void AtLevel100FinishingTheLastGroupBringsPlayBackWithoutTheMessage()
	{
		// Every building except building20 is bought and groups 1 to 4 are done, so buying
		// building20 finishes the last group at level 100.
		using (GameRun run = Enter(p =>
		{
			Quiet(p);
			p.Level = 100;
			p.Gold = 2000;
			p.Messages.FirstBuildingCompleted = true;
			p.Messages.Goals.ForEach(g => g.ObjectiveCompleted = true);
			Bought(p, Enumerable.Range(1, 19).ToArray());
			p.Messages.Group1Ready = p.Messages.Group2Ready = p.Messages.Group3Ready = p.Messages.Group4Ready = true;
			p.Messages.Group1Completed = p.Messages.Group2Completed = p.Messages.Group3Completed = p.Messages.Group4Completed = true;
		}))
		{
			// Only checks that some geisha message is open on entry. Its text is not checked.
			Assert.Contains("formGeisha/text: ", run.Show());
			Assert.False(Village.instance.guiPlayVisible);
			run.Do("click Close", "wait 1", "click buy20", "click Buy", "wait 12");
			Assert.True(Main.main.player.Messages.Group5Completed);
			// Group5Completed is set, yet no geisha message is expected at level 100, and Play
			// comes back.
			Assert.False(Village.instance.formGeisha.isVisible());
			Assert.True(Village.instance.guiPlayVisible);
		}
	}

	[Fact]
	public void GoalsTellTheirMessagePastTheThreshold_TheListShowsTheLastFourActive()
	{
		// Goal index 1 is made pending again, and level 3 is past its threshold, so the samurai
		// tells it on entry.
		using (GameRun run = Enter(p => { Quiet(p); p.Level = 3; p.Messages.Goals[1].DialogDisplayed = p.Messages.Goals[1].ObjectiveCompleted = false; }))
		{
			Assert.Contains("formSamurai/text: ", run.Show());
			Assert.Equal(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("goalfterlevel2"), "Ana"), Village.instance.formSamurai.TextLabel.text);
			run.Do("click Close", "wait 1", "click Goals");
			// With Quiet's goals all done, the list is expected to hold the last four, newest
			// first.
			string[] listed = Village.instance.formGoals.GetComponentsInChildren<Goal>().Select(g => g.PlayerGoal.Goal).ToArray();
			Assert.Equal(new[] { "goal20", "goal19", "goal18", "goal17" }, listed);
			Assert.Contains("VillageGoal(Clone)/label: Build the castle", run.Show());
		}
	}

	[Fact]
	public void AReloadedGoalKeepsItsSpeaker()
	{
		using (GameRun run = new GameRun().WithPlayer())
		{
			Player p = Main.main.player;
			p.Messages.IntroGame = true;
			p.Messages.Welcome = 4;
			p.Messages.FirstBuilding = true;
			p.Level = 3;
			// Saving before Restart means the restarted run loads this state from save.sav.
			Main.main.Save();
			// The save records GeishaSamurai as 1. After the reload, the samurai and not the
			// geisha is expected to tell the goal.
			Assert.Contains("\"GeishaSamurai\":1", Save(run));
			using (GameRun again = run.Restart())
			{
				again.Do("click Play", "wait 5");
				Assert.True(Village.instance.formSamurai.isVisible());
				Assert.False(Village.instance.formGeisha.isVisible());
			}
		}
	}

	[Fact]
	public void PlaySavesAndLoadsTheLevel_AfterTheEndingItOpensTheLevelSelect()
	{
		using (GameRun run = Enter(p => { Quiet(p); p.Gold = 777; }))
		{
			run.Do("click Play");
			// Play stores the level scene for Loading and writes the save, which still holds the
			// setup's 777 gold.
			Assert.Equal("scene1", Loading.LevelToLoad);
			Assert.Contains("\"Gold\":777", Save(run));
		}
		// With Ending set, Play opens the level select instead of a level. At level 50 the first
		// page is expected to start at level 1.
		using (GameRun run = Enter(p => { Quiet(p); p.Messages.Ending = true; p.Level = 50; }))
		{
			run.Do("click Play");
			Assert.True(Active("guiSelectLevel"));
			Func<int[]> shown = () => UnityEngine.Object.FindObjectsOfType<LevelArt>().Select(a => a.Level).ToArray();
			// Pages hold ten levels: Next goes from 1..10 to 11..20. Two Prior clicks stop at the
			// first page instead of going below it.
			Assert.Equal(Enumerable.Range(1, 10), shown());
			run.Do("click Next");
			Assert.Equal(Enumerable.Range(11, 10), shown());
			run.Do("click Prior", "click Prior");
			Assert.Equal(Enumerable.Range(1, 10), shown());
			// Clicking the third tile sets the player's level to 3 and loads that level.
			run.Do("click LevelArt(Clone)#3");
			Assert.Equal(3, Main.main.player.Level);
			Assert.Equal("scene1", Loading.LevelToLoad);
		}
	}

	[Fact]
	public void TheLevelSelectListsEachLevelOnceWhenOpenedAgain()
	{
		using (GameRun run = Enter(p => { Quiet(p); p.Messages.Ending = true; }))
		{
			// Opens the list, closes it and opens it again. The check expects ten tiles, not
			// twenty, so tiles from the first opening must not remain.
			run.Do("click Play", "click Close", "wait 1", "click Play");
			Assert.Equal(Enumerable.Range(1, 10), UnityEngine.Object.FindObjectsOfType<LevelArt>().Select(a => a.Level));
		}
	}

	[Fact]
	public void PastLevel100WithTheVillageBuiltTheEndingPlaysOnce()
	{
		// Level 101, all twenty buildings and every group done: the ending is expected to start on
		// entry and be saved at once.
		using (GameRun run = Enter(p =>
		{
			Quiet(p);
			p.Level = 101;
			Bought(p, Enumerable.Range(1, 20).ToArray());
			p.Messages.Goals.ForEach(g => g.ObjectiveCompleted = true);
			p.Messages.Group1Ready = p.Messages.Group2Ready = p.Messages.Group3Ready = p.Messages.Group4Ready = p.Messages.Group5Ready = true;
			p.Messages.Group1Completed = p.Messages.Group2Completed = p.Messages.Group3Completed = p.Messages.Group4Completed = p.Messages.Group5Completed = true;
		}))
		{
			VillageEnding ending = Village.instance.Ending;
			Assert.True(ending.Ending.activeSelf);
			Assert.Contains("\"Ending\":true", Save(run));
			run.Do("wait 3");
			Assert.Equal(Vector3.one, ending.labelEnding1.transform.localScale);
			// Five clicks step from label 1 to label 6. Each step shows only the current label at
			// scale one.
			for (int i = 2; i <= 6; i++) run.Do("click NextEnding", "wait 0.5");
			Assert.Equal(Vector3.one, ending.labelEnding6.transform.localScale);
			Assert.Equal(Vector3.zero, ending.labelEnding5.transform.localScale);
			// The seventh click closes the ending. Because Ending is saved, a later visit does not
			// replay it.
			run.Do("click NextEnding", "wait 4");
			Assert.False(ending.Ending.activeSelf);
			run.Do("click Menu", "click MainMenu", "wait 3", "click Play", "wait 3");
			Assert.False(Village.instance.Ending.Ending.activeSelf);
		}
	}

	[Fact]
	public void TheMenuOffersMainMenuOptionsQuitAndClose_EscapeAsksToQuit()
	{
		using (GameRun run = Enter(Quiet))
		{
			Assert.Contains("dialogs: formMenuMobile", run.Show("click Menu"));
			Assert.Contains("dialogs: formMenuMobile, formOptions", run.Show("click Options"));
			// Removing "\r" makes the line ending match on any platform, so the check confirms
			// formOptions is gone from the list.
			Assert.Contains("dialogs: formMenuMobile\n", run.Show("click Cancel", "wait 1").Replace("\r", ""));
			Assert.Contains("dialogs: formMenuMobile, formQuitGame", run.Show("click Quit"));
			// The first Close shuts the quit dialog and the second shuts the menu, leaving the
			// dialog list empty.
			run.Do("click Close", "wait 1", "click Close", "wait 1");
			Assert.Contains("dialogs: \n", run.Show().Replace("\r", ""));
			Assert.Contains("dialogs: formQuitGame", run.Show("key Escape"));
			run.Do("click Close", "wait 1", "click Menu", "click MainMenu", "wait 3");
			Assert.Equal("mainmenu", Engine.ActiveScene);
		}
	}

	[Fact]
	public void ALockedGameShowsAnAdEveryThirdVisitWithTheUnlockButton_AndTheEnjoyDialogOnTheTenthThenEveryFifth()
	{
		// The main menu of a first start sets the ad count below zero, so the first visit shows an ad.
		using (GameRun run = Enter(Quiet))
		{
			// Cutting the log at the last village scene entry limits the search to this visit.
			Assert.Contains("[Ads] Show video", run.Log.Substring(run.Log.LastIndexOf("[Scene] village")));
			Assert.Equal(3, Village.NeedShowAd);
			Assert.Equal(9, Main.main.SaveData.ShowEnjoy);
			run.Do("wait 4");
			Assert.False(Active("formEnjoy"));
			Assert.True(RemoveAds.instance.Visible);
			Assert.Equal(0f, RemoveAds.instance.transform.position.x, 1);

			// Setting the counter to 1 makes the next visit show the Enjoy dialog. Afterwards the
			// counter is expected at 5, and the ad count at 2, down from 3.
			Main.main.SaveData.ShowEnjoy = 1;
			run.Do("click Menu", "click MainMenu", "wait 3", "click Play", "wait 3");
			Assert.Equal(2, Village.NeedShowAd);
			Assert.False(RemoveAds.instance.Visible);
			Assert.Equal(5, Main.main.SaveData.ShowEnjoy);
			Assert.Contains("formEnjoy/hello: Hello Ana! Are you enjoying the game?", run.Show("wait 2"));

			run.Do("click Rate");
			Assert.True(RateControl.instance.DontAsk);
			// The test expects the purchase to go through billing and fail, so the game stays
			// locked.
			Assert.Contains("[Billing]", run.Do("click UnlockNow", "wait 1"));
			Assert.Contains("labelBlack: Purchase failed.", run.Show());
			Assert.False(Main.main.SaveData.UnlockedGame);
			// Watching the ad from the Enjoy dialog shows an incentivized ad and closes the
			// dialog.
			Assert.Contains("[Ads] Show incentivized", run.Do("wait 3", "click WatchAD", "wait 1"));
			Assert.False(Active("formEnjoy"));
		}
	}
}
