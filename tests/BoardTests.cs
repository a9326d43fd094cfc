/*
 * Tests that drive the match-3 board of scene1 through a GameRun. Level.Start builds a player,
 * sets the level and match mode, seeds Random with the level number, loads scene1 and runs four
 * seconds of game time. When paint is given, it also clicks Start and repaints every plain token
 * in cells 3..9 to a fixed pattern, then applies the requested cells. Each test then sends host
 * commands (click, tap, drag, wait, key, shake, tilt, pinch) through run.Do or run.Show, and
 * asserts on board state, objectives, statistics and log text. Level.At and Level.B read the live
 * Board.board, so they only make sense inside the run's using block.
 */
using System.Linq;
using Match3Board;
using UnityEngine;
using Xunit;

/// <summary>Starts scene1 directly for a new player and paints the board before play begins.</summary>
static class Level
{
	/// <summary>
	/// The repaint uses Names[(c + 2 * r) % 4]. Along a row the index steps by 1, so all four
	/// colours cycle. Down a column it steps by 2, so two colours alternate. Either way no three
	/// equal tokens line up: (3,3) is green, (4,3) blue, (5,3) yellow, and (3,4) is yellow, (3,5)
	/// green. Red (index 0) sits in column 4 at rows 4, 6 and 8, and in row 6 at columns 4 and 8.
	/// </summary>
	static readonly string[] Names = { "red", "green", "blue", "yellow" };

	/// <summary>Level n in that mode (help popups off) up to the start dialog when paint is null; otherwise Start is
	/// clicked, the board is painted (a pattern with no line of three, then the cells "c,r,sprite" given, if any) and
	/// play has begun.</summary>
	public static GameRun Start(MatchMode mode, int n = 1, string args = "", params string[] paint)
	{
		// A null levelXml keeps the level's own file.
		return Start(mode, null, n, args, paint);
	}

	/// <summary>As above, with the level's file replaced by the text given, when there is one.</summary>
	public static GameRun Start(MatchMode mode, string levelXml, int n, string args, string[] paint)
	{
		// The replacement level text is registered before LoadLevel runs, so the scene load finds
		// it under "Levels/n".
		GameRun run = new GameRun(args).WithPlayer();
		if (levelXml != null) Engine.RegisterResource("Levels/" + n, new TextAsset(levelXml));
		Main.main.player.MatchMode = mode;
		Main.main.player.Messages.helpmatchmode = true;
		Main.main.player.Level = n;
		Main.main.SaveData.ShowHelp = false;
		// Seeding with n makes a level's start repeatable from run to run, which the
		// coordinate-based asserts depend on.
		UnityEngine.Random.InitState(n);
		Loading.instance.LoadLevel("scene1");
		Engine.Run(4f);
		// C# passes an explicit null for a params array as a null array, so Start(mode, 1, "",
		// null) stops at the start dialog. Omitting the cells gives an empty array, which still
		// clicks Start and repaints.
		if (paint == null) return run;
		run.Do("click Start", "wait 1.7");
		// Only cells whose token is TipoToken.Token are recoloured, so obstacles and special
		// tokens keep the level's layout.
		for (int c = 3; c <= 9; c++)
			for (int r = 3; r <= 9; r++)
				if (At(c, r) != null && At(c, r).Info.TipoToken == TipoToken.Token) At(c, r).TrocaTipo(Names[(c + 2 * r) % 4]);
		// Each entry is "column,row,sprite": "3,7,red" sets (3,7) to red. A malformed entry throws
		// from int.Parse or the index.
		foreach (string[] p in paint.Select(s => s.Split(','))) At(int.Parse(p[0]), int.Parse(p[1])).TrocaTipo(p[2]);
		run.Do("wait 0.8");
		return run;
	}

	/// <summary>
	/// At gives the token held by the tab at column c, row r. It is null for a tab without one, and
	/// indices outside Tabs throw.
	/// </summary>
	public static Token At(int c, int r) { return Board.board.Tabs[c, r].Token; }
	public static Board B { get { return Board.board; } }
}

// The match-3 board of scene1.
public class BoardTests
{
	/// <summary>
	/// In mmToChoose the Start button is scaled to 0, so clicks are refused until a mode button is
	/// chosen.
	/// </summary>
	[Fact]
	public void LevelStartAsksForAMatchModeThenStartBringsInTheBoard()
	{
		using (GameRun run = Level.Start(MatchMode.mmToChoose, 1, "", null))
		{
			string show = run.Show("wait 2");
			Assert.Contains("labelLevelStart: Level 1", show);
			Assert.Contains("Goal1/text: Collect 6 red tokens", show);
			Assert.Contains("Goal2/text: Collect 6 green tokens", show);
			Assert.DoesNotContain("Goal3/text", show);
			Assert.Contains("formHelpMatchMode/Chain", show);
			Assert.Equal(0f, LevelInterface.instance.btStartLevel.transform.localScale.x);
			Assert.Contains("Start takes no click: it is scaled to nothing", run.Do("click Start"));
			Assert.Equal(BoardStatus.bsShowing, Level.B.Status);
			run.Do("click Chain", "wait 1.5");
			Assert.Equal(MatchMode.mmChain, Main.main.player.MatchMode);
			Assert.Equal(MatchMode.mmChain, Level.B.MatchMode);
			Assert.Equal(1f, LevelInterface.instance.btStartLevel.transform.localScale.x);
			Assert.False(LevelInterface.instance.formHelpMatchMode.gameObject.activeSelf);
			run.Do("click Start", "wait 2");
			Assert.Equal(BoardStatus.bsShowing, Level.B.Status);
			run.Do("wait 0.6");
			Assert.Equal(BoardStatus.bsPlaying, Level.B.Status);
			Assert.Equal(1f, Level.B.Tabs[6, 6].TabSprite.color.a);
			Assert.Equal(1f, LevelInterface.instance.ToolbarPowerUp.transform.localScale.x);
			Assert.Contains("MatchMode/Mode/label: Chain mode", run.Do("show"));
		}
	}

	[Fact]
	public void TheEndOfInputRunsTheQuitSequenceWhichSavesTheModePickedInALevel()
	{
		using (GameRun run = Level.Start(MatchMode.mmToChoose, 1, "", null))
		{
			run.Do("wait 2", "click Pop");
			// An empty reader ends the input at once, so the host runs its quit sequence. The
			// restarted run then shows whether Pop was saved.
			GameHost.Game.Run(new System.IO.StringReader(""));
			using (run.Restart()) Assert.Equal(MatchMode.mmPop, Main.main.player.MatchMode);
		}
	}

	[Fact]
	public void SwapMakesALineVanishTheColumnFallAndTheGoalCount()
	{
		using (GameRun run = Level.Start(MatchMode.mmSwap, 1, "", "3,7,red"))
		{
			// Red (3,7) moved to (4,7) joins the pattern's reds at (4,6) and (4,8). That column
			// line of three vanishes, and the blue at (4,5) falls three cells to (4,8).
			Token above = Level.At(4, 5);
			run.Do("drag 3 7 4 7", "wait 1.5");
			Assert.Equal(1, Level.B.Statistics.Movements);
			Assert.True(Level.B.Objectives.Token1.Value >= 3);
			Assert.True(Level.B.Statistics.Score >= 40);
			Assert.Same(above, Level.At(4, 8));
			Assert.All(Enumerable.Range(3, 7), r => Assert.NotNull(Level.At(4, r)));
			string board = run.Do("board");
			Assert.Contains("goals: red " + Level.B.Objectives.Token1.Value + "/6, green", board);
		}
	}

	[Fact]
	public void SwapWithoutALineGoesBackAndFiveInALineMakeABomb()
	{
		using (GameRun run = Level.Start(MatchMode.mmSwap, 1, "", "5,6,red", "7,6,red"))
		{
			Token a = Level.At(3, 3);
			// Green (3,3) swapped with blue (4,3) forms no line, so the swap is undone and no move
			// is counted.
			string log = run.Do("tap 3 3", "tap 4 3", "wait 0.5");
			Assert.Contains("sfx-wrong-move", log);
			Assert.Same(a, Level.At(3, 3));
			Assert.Equal(0, Level.B.Statistics.Movements);
			// Red (6,5) dropped into (6,6) joins (4,6), painted (5,6), painted (7,6) and (8,6):
			// five reds in row 6.
			log = run.Do("drag 6 5 6 6", "wait 1.5");
			Assert.Contains("sfx_generate_bomb", log);
			Assert.Equal(1, Token.TokenList.Count(t => t.Info.TipoToken == TipoToken.Bomb));
		}
	}

	[Fact]
	public void ChainOfThreeVanishesForOneMove()
	{
		using (GameRun run = Level.Start(MatchMode.mmChain, 1, "", "4,5,red"))
		{
			// A chain of two is only a selection; the third red at (4,6) completes it and counts
			// one move.
			run.Do("drag 4 4 4 5", "wait 0.5");
			Assert.Equal(0, Level.B.Statistics.Movements);
			Assert.Equal(2, Level.B.TokensSelecionados1.Count);
			run.Do("drag 4 4 4 5 4 6", "wait 1");
			Assert.Equal(1, Level.B.Statistics.Movements);
			Assert.Equal(3, Level.B.Objectives.Token1.Value);
		}
	}

	[Fact]
	public void PopClearsAGroupOfThreeAndRefusesASmallerOne()
	{
		using (GameRun run = Level.Start(MatchMode.mmPop, 1, "", "4,5,red"))
		{
			// Green (3,3) has no same-coloured neighbour, so the tap is refused. The reds at
			// (4,4)..(4,6) form a group of three.
			Assert.Contains("sfx-wrong-move", run.Do("tap 3 3"));
			Assert.Equal(0, Level.B.Statistics.Movements);
			run.Do("tap 4 5", "wait 1");
			Assert.Equal(1, Level.B.Statistics.Movements);
			Assert.Equal(3, Level.B.Objectives.Token1.Value);
		}
	}

	[Fact]
	public void ClickedBombClearsAPlusShapeAndAChainedBombGoesOffToo()
	{
		using (GameRun run = Level.Start(MatchMode.mmChain, 1, "", "3,8,green"))
		{
			// The bomb at (6,6) marks cells up to two away in the plus shape. It holds reds at
			// (4,6), (8,6), (6,5) and (6,7), and the green at (5,6), hence 4 and 1.
			Level.At(6, 6).Despawn();
			Level.B.Tabs[6, 6].SpawnToken(false, TipoToken.Bomb);
			run.Do("tap 6 6");
			foreach (int[] c in new[] { new[] { 4, 6 }, new[] { 5, 6 }, new[] { 7, 6 }, new[] { 8, 6 }, new[] { 6, 4 }, new[] { 6, 5 }, new[] { 6, 7 }, new[] { 6, 8 } })
				Assert.True(Level.At(c[0], c[1]).Blocked);
			Assert.False(Level.At(7, 7).Blocked || Level.At(3, 6).Blocked || Level.At(6, 3).Blocked);
			run.Do("wait 2");
			Assert.Equal(4, Level.B.Objectives.Token1.Value);
			Assert.Equal(1, Level.B.Objectives.Token2.Value);
			Level.At(4, 9).Despawn();
			Level.B.Tabs[4, 9].SpawnToken(false, TipoToken.Bomb);
			// Column 3 lies outside the plus, so greens (3,7), painted (3,8) and (3,9) still chain
			// into the new bomb at (4,9), giving the second shake.
			string log = run.Do("wait 0.6", "drag 3 7 3 8 3 9 4 9");
			Assert.Contains("sfx-bomb-explode", log);
			Assert.Equal(2, BoardCamera.instance.GetComponent<Thinksquirrel.CShake.CameraShake>().ShakeCount);
		}
	}

	/// <summary>
	/// Hit kills the token at (c, r) and lets one second pass so the board settles before the next
	/// assert.
	/// </summary>
	static void Hit(GameRun run, int c, int r) { Level.At(c, r).Mata(); run.Do("wait 1"); }

	[Fact]
	public void ObstaclesTakeTheirHitsAndGoldTilesPayACoin()
	{
		// These levels are started without paint, so every coordinate below refers to the layout
		// in the level's own file.
		using (GameRun run = Level.Start(MatchMode.mmPop, 3))
		{
			Hit(run, 4, 8);
			Assert.Equal(1, Level.B.Objectives.Box.Value);
			Assert.Equal("box1", Level.At(5, 9).tokenSprite.CurrentSprite.name);
		}
		using (GameRun run = Level.Start(MatchMode.mmPop, 5))
		{
			Hit(run, 4, 8);
			Assert.Equal("rock2", Level.At(4, 9).tokenSprite.CurrentSprite.name);
			Hit(run, 4, 8);
			Assert.Equal(1, Level.B.Objectives.Rock.Value);
			BoardTab metal = Level.B.Tabs[5, 5];
			Hit(run, 5, 5);
			Assert.Equal("metal2", metal.SpriteMetal.CurrentSprite.name);
			Assert.Equal(0, Level.B.Objectives.Metal.Value);
			Hit(run, 5, 5);
			Assert.Equal(1, Level.B.Objectives.Metal.Value);
			Assert.Equal(1, metal.GoldTile);
			Hit(run, 5, 5);
			Assert.Equal(0, metal.GoldTile);
			Assert.Equal(1, Level.B.Objectives.GoldTile.Value);
			Assert.Equal(50, Level.B.Statistics.Gold);
			Assert.NotNull(Object.FindObjectOfType<Gold>());
			Assert.Contains("Gold/value: 50", run.Show("wait 1"));
		}
		using (GameRun run = Level.Start(MatchMode.mmPop, 4))
		{
			Token ice = Level.At(4, 9), chain = Level.At(5, 8);
			// Mata on the ice token returns false; the ice is cleared while the token itself
			// stays.
			Assert.False(ice.Mata());
			Assert.Equal("", ice.PresoPattern);
			Assert.Equal(1, Level.B.Objectives.Ice.Value);
			chain.Mata();
			Assert.Equal("chain2", chain.PresoPattern);
			chain.Mata();
			Assert.Equal("", chain.PresoPattern);
			Assert.Equal(1, Level.B.Objectives.Chain.Value);
			// Both chain hits leave the token in its cell; only its PresoPattern changes.
			Assert.Same(chain, Level.At(5, 8));
		}
		using (GameRun run = Level.Start(MatchMode.mmPop, 2))
		{
			Hit(run, 6, 4);
			Assert.False(Level.B.Tabs[6, 4].Wood);
			Assert.Equal(1, Level.B.Objectives.Wood.Value);
			Assert.Equal(1, Level.B.Tabs[6, 4].GoldTile);
		}
	}

	[Fact]
	public void RotateButtonsAndArrowKeysTurnTheBoardAndTokensFallTowardTheNewBottom()
	{
		using (GameRun run = Level.Start(MatchMode.mmPop))
		{
			Token corner = Level.At(9, 3), right = Level.At(9, 4);
			// Turning left moves (9,3) to (3,3) and (9,4) to (4,3).
			run.Do("click RotateLeft", "wait 0.5");
			Assert.Same(corner, Level.At(3, 3));
			Assert.Same(right, Level.At(4, 3));
			Level.At(4, 4).Mata();
			run.Do("wait 0.5");
			Assert.Same(right, Level.At(4, 4));
			// A second turn straight away is refused; after the wait, RightArrow turns the board
			// back.
			Assert.Contains("RotateLeft is disabled", run.Do("click RotateLeft"));
			run.Do("wait 1.5", "key RightArrow", "wait 1");
			Assert.Same(corner, Level.At(9, 3));
		}
	}

	[Fact]
	public void ATallBoardTurnsIntoAWideOneAndBack()
	{
		string level = System.IO.File.ReadAllText(System.IO.Path.Combine(Engine.ResourcesFolder, "Levels", "1.xml"));
		// Hidden tabs are added at rows 13 and 14 of columns 0..12, and totallinhas is raised from
		// 13 to 15. This makes level 1 a tall board whose Tabs dimensions swap from 13x15 to 15x13
		// after a turn.
		string hiddenRows = string.Concat(Enumerable.Range(0, 13).SelectMany(c => new[] { 13, 14 }.Select(r => "<tab coluna=\"" + c +
			"\" linha=\"" + r + "\" visible=\"0\" nospawn=\"0\" emptyatstart=\"0\" goldtile=\"0\" wood=\"0\" token=\"\" presopattern=\"\" metal=\"0\"/>")));
		level = level.Replace("totallinhas=\"13\"", "totallinhas=\"15\"").Replace("</level>", hiddenRows + "</level>");
		using (GameRun run = Level.Start(MatchMode.mmPop, level, 1, "", new string[0]))
		{
			Token corner = Level.At(9, 3);
			run.Do("click RotateLeft", "wait 0.5");
			Assert.Equal(15, Level.B.Info.TotalColunas);
			Assert.Equal(new[] { 15, 13 }, new[] { Level.B.Tabs.GetLength(0), Level.B.Tabs.GetLength(1) });
			Assert.Same(corner, Level.At(3, 3));
			run.Do("wait 1.5", "key RightArrow", "wait 1");
			Assert.Equal(new[] { 13, 15 }, new[] { Level.B.Tabs.GetLength(0), Level.B.Tabs.GetLength(1) });
			Assert.Same(corner, Level.At(9, 3));
		}
	}

	[Fact]
	public void TenSecondsWithoutAMatchShowAnArrowInSwapModeAndAShakingGroupInPopMode()
	{
		using (GameRun run = Level.Start(MatchMode.mmSwap, 1, "", "3,7,red"))
		{
			Assert.False(LevelInterface.instance.HintArrow.gameObject.activeSelf);
			string board = run.Do("wait 10.2", "board");
			Assert.True(LevelInterface.instance.HintArrow.gameObject.activeSelf);
			// The arrow points at the same winning swap that the swap test makes: (3,7) moved
			// right.
			Assert.Contains("hint: arrow Right from 3 7", board);
		}
		using (GameRun run = Level.Start(MatchMode.mmPop, 1, "", "4,5,red"))
		{
			string board = run.Do("wait 10.2", "board");
			// Each '~' marks one shaking cell, so three marks are the red group at (4,4)..(4,6).
			Assert.Equal(3, board.Split('~').Length - 1);
			Assert.Contains("  5  green       red~", board);
		}
	}

	[Fact]
	public void ShuffleOnceItsGaugeIsFullTradesTheTokensPlaces()
	{
		using (GameRun run = Level.Start(MatchMode.mmPop))
		{
			Assert.Contains("btShuffle is disabled", run.Do("click btShuffle"));
			Shuffle.instance.ShuffleTime = 69.9f;
			run.Do("wait 0.2");
			Token[] before = Token.TokenList.ToArray();
			BoardTab[] tabs = before.Select(t => t.AnexadoEm).ToArray();
			Assert.Contains("sfx-shuffle-used", run.Do("click btShuffle", "wait 1"));
			// Set at most 48 of the tokens to be found on a different tab after the shuffle.
			Assert.True(Enumerable.Range(0, before.Length).Count(i => before[i].AnexadoEm != tabs[i]) >= 48);
			Assert.True(Shuffle.instance.ShuffleTime < 2);
		}
	}

	[Fact]
	public void DeviceShakeTiltPinchPanAndDoubleTap()
	{
		using (GameRun run = Level.Start(MatchMode.mmPop))
		{
			string log = run.Do("shake");
			Assert.Contains("Shake event detected", log);
			// The first shake is detected but does not shuffle; once ShuffleTime is set to 70 a
			// shake does.
			Assert.DoesNotContain("sfx-shuffle-used", log);
			Shuffle.instance.ShuffleTime = 70f;
			Assert.Contains("sfx-shuffle-used", run.Do("wait 1", "shake"));
			run.Do("wait 1.5");
			Token corner = Level.At(3, 3);
			run.Do("tilt Portrait", "wait 1");
			Assert.Same(corner, Level.At(9, 3));
			Assert.Contains("[camera] zoom 1.20 at (0, 0)", run.Do("pinch 100"));
			Assert.Contains("[camera] zoom 1.20 at (-10, 0)", run.Do("pan 10 0"));
			// The pinch zooms to 1.20 and the pan moves the view by (-10, 0); the double tap
			// returns the zoom to 1.00 at the origin.
			Assert.Contains("[camera] zoom 1.00 at (0, 0)", run.Do("doubletap", "wait 1", "board"));
		}
	}

	[Fact]
	public void PowersFillFromMatchesOfTheirTokenAndClearTheirShapes()
	{
		using (GameRun run = Level.Start(MatchMode.mmPop, 1, "", "4,5,red"))
		{
			Powers p = Main.main.player.Powers;
			p.KatanaUnlocked = p.KunaiUnlocked = true;
			p.KatanaPower = 39;
			p.ShurikenPower = 5;
			Assert.Null(GameHost.Game.Find("Katana/Use"));
			// Popping the three reds at (4,4)..(4,6) raises KatanaPower from 39 to 42 and leaves
			// ShurikenPower at 5.
			run.Do("tap 4 5", "wait 3.5");
			Assert.Equal(42, p.KatanaPower);
			run.Do("click Katana/Use", "tap 3 3", "wait 2");
			Assert.Equal(1, Level.B.Objectives.Token2.Value);
			Assert.Equal(0, p.KatanaPower);
			Assert.Null(GameHost.Game.Find("Katana/Use"));
			p.KunaiPower = p.KunaiToUnlock;
			run.Do("wait 1.2", "click Kunai/Use", "tap 6 8", "wait 2");
			Assert.Equal(5, Level.B.Objectives.Token1.Value);
			Assert.Equal(3, Level.B.Objectives.Token2.Value);
			Assert.Equal(5, p.ShurikenPower);
			p.DragonUnlocked = p.ShurikenUnlocked = true;
			p.DragonPower = p.DragonToUnlock;
			run.Do("wait 1.2", "click Dragon/Use", "tap 9 9");
			// The Dragon's shape at (9,9) holds 13 tokens blocked until they are cleared during
			// the five-second wait.
			Assert.Equal(13, Token.TokenList.Count(t => t.Blocked));
			run.Do("wait 5");
			Assert.Equal(0, Token.TokenList.Count(t => t.Blocked));
			p.ShurikenPower = p.ShurikenToUnlock;
			run.Do("wait 1.2", "click Shuriken/Use");
			Assert.Equal(5, Token.TokenList.Count(t => t.Blocked));
			Assert.Equal(0, p.ShurikenPower);
		}
	}
}
