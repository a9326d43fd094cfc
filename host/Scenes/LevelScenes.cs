// Scene "scene1", the match-3 level: the board with its two cameras, the HUD (LevelInterface, toolbars, goals, power
// gauges, shuffle and moves gauges), its dialogs, and the pool "BoardItems" with the board's pool items.
using System.Collections.Generic;
using Match3Board;
using PathologicalGames;
using TMPro;
using UnityEngine;
using static GameHost.Build;

namespace GameHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// Filled by RegisterLevelPrefabs through BoardItem and read twice. First each item is
		/// registered as the engine prefab "BoardItems/&lt;name&gt;". Then BuildLevel puts every
		/// item into the "BoardItems" spawn pool, so BuildLevel finds an empty list unless the
		/// level prefabs were registered first.
		/// </summary>
		static readonly List<GameObject> boardItems = new List<GameObject>();

		static void RegisterLevelScenes() { Engine.RegisterScene("scene1", BuildLevel); }

		static void RegisterLevelPrefabs()
		{
			Engine.RegisterResource("background1", new tk2dSpriteCollectionData("background1"));
			// Clearing first means a second registration run starts over instead of appending
			// another copy of each item under the same name.
			boardItems.Clear();

			// The tab gets BoardTab plus one child sprite per overlay. GoldTileGlow and Border2
			// are built with the false flag, and Border2 gets no sprite name.
			GameObject tab = BoardItem("Tab");
			BoardTab t = tab.Add<BoardTab>();
			t.TabSprite = tab.Add<tk2dSprite>();
			t.TabSprite.SetSprite("tile");
			t.SpriteGoldTile = Sprite(tab.transform, "GoldTile", "gold_tile");
			t.SpriteGoldTileGlow = Sprite(tab.transform, "GoldTileGlow", "gold_tile_glow", false);
			t.SpriteMetal = Sprite(tab.transform, "Metal", "metal1");
			t.SpriteWood = Sprite(tab.transform, "Wood", "wood");
			t.border2Sprite = Sprite(tab.transform, "Border2", null, false);

			GameObject token = BoardItem("Token");
			// Unity throws when a tag that is missing from the project's tag list is assigned, so
			// "Token" has to exist there.
			token.tag = "Token";
			token.Add<tk2dSprite>();
			// The collider is 50 by 50 by 1 in the token's local units.
			token.Add<BoxCollider>().size = new Vector3(50, 50, 1);
			token.Add<ScaleUpDown>();
			token.Add<TokenSelecionadoEffect>();
			Token k = token.Add<Token>();
			// BombGlow exists only as a child object; none of the fields set here points to it.
			Sprite(token.transform, "BombGlow", "bomb_glow", false);
			k.arrowSprite = Sprite(token.transform, "Arrow", "arrow", false);
			k.PresoSprite = Sprite(token.transform, "Preso", null, false);
			k.Shine = Node("Shine", token).Add<tk2dClippedSprite>();

			// Passing true gives the coin, like the effects below, a MeshRenderer and a
			// ParticleSystem before its own components are added.
			GameObject coin = BoardItem("prefab_coin", true);
			coin.Add<Gold>().Score = Label(coin.transform, "Score");
			// These ten effect items share the one TokenMatchScript behaviour and differ only by
			// name.
			foreach (string name in new[] { "prefab_boxbreak", "prefab_rockbreak", "prefab_metalbreak", "particle_explodetoken",
				"token_explode", "bomb_explode", "TokenMatchEffect", "prefab_bombcreate", "prefab_icebreak", "prefab_chainbreak" })
				BoardItem(name, true).Add<TokenMatchScript>();
			BoardItem("SpecialTokenFound").Add<tk2dSprite>().gameObject.Add<SpecialTokenFound>();
			BoardItem("FallSprite").Add<tk2dSprite>().gameObject.Add<FallSprite>();
			GameObject fill = BoardItem("TokenMatchFillPower", true);
			// GetComponent finds a ParticleSystem only because this item was made with the effect
			// flag; without it the call returns null and the assignment throws.
			fill.GetComponent<ParticleSystem>().playOnAwake = true;
			fill.Add<TokenMatchFillPower>();
			GameObject score = BoardItem("prefab_score");
			score.Add<ScoreEffect>().label = Label(score.transform, "label");
			BoardItem("Power_Shuriken").Add<tk2dSprite>().gameObject.Add<Power_Shuriken>();
			GameObject dragon = BoardItem("prefab_dragonfire", true);
			// The dragon power takes its Fire from the ParticleSystem that the effect flag added
			// to the same object.
			dragon.Add<Power_Dragon>().Fire = dragon.GetComponent<ParticleSystem>();
			// The enum names make the prefab names, so Left gives "Power_Kunai_Left". Each kunai
			// has a 10 by 10 by 2 collider and a Rigidbody, and its Power_Kunai component is given
			// that direction.
			foreach (Power_Kunai_Direction d in new[] { Power_Kunai_Direction.Left, Power_Kunai_Direction.Right })
			{
				GameObject kunai = BoardItem("Power_Kunai_" + d);
				kunai.Add<tk2dSprite>();
				kunai.Add<BoxCollider>().size = new Vector3(10, 10, 2);
				kunai.Add<Rigidbody>();
				kunai.Add<Power_Kunai>().Direction = d;
			}
			// This runs after every BoardItem call above, so each pool item can also be loaded
			// through the engine under the "BoardItems/" prefix.
			foreach (GameObject item in boardItems) Engine.RegisterPrefab("BoardItems/" + item.name, item);
		}

		/// <summary>A pool item (inactive until spawned); an effect gets a renderer and a particle system.</summary>
		static GameObject BoardItem(string name, bool effect = false)
		{
			GameObject go = Node(name, (Transform)null, false);
			if (effect) { go.Add<MeshRenderer>(); go.Add<ParticleSystem>(); }
			// Every item made through this method lands in boardItems, so it is both registered by
			// RegisterLevelPrefabs and pooled by BuildLevel.
			boardItems.Add(go);
			return go;
		}

		static void BuildLevel()
		{
			// The board camera hosts tk2dCamera, a camera shake and BoardCamera. BoardCamera's
			// TabletMode and NotebookMode are plain child nodes of that camera.
			Camera boardCamera = Camera(null, "BoardCamera", true);
			GameObject camGo = boardCamera.gameObject;
			camGo.Add<tk2dCamera>();
			camGo.Add<Thinksquirrel.CShake.CameraShake>();
			BoardCamera bc = camGo.Add<BoardCamera>();
			bc.TabletMode = Node("TabletMode", camGo);
			bc.NotebookMode = Node("NotebookMode", camGo);

			// The pool shares its name with the prefab prefix, but items go in under their bare
			// names, so spawning from it uses "Token", not "BoardItems/Token".
			SpawnPool pool = PoolManager.Pools.Create("BoardItems");
			foreach (GameObject item in boardItems) pool.RegisterPrefab(item.name, item.transform);

			GameObject boardGo = Node("Board");
			// With the board at z 20 and the interface at z 50, the two trees sit 30 units apart
			// along z.
			boardGo.transform.localPosition = new Vector3(0, 0, 20);
			boardGo.Add<ShakeDetection>();
			Board board = boardGo.Add<Board>();
			board.BoardCamera = boardCamera;

			GameObject ui = Node("Interface");
			ui.transform.localPosition = new Vector3(0, 0, 50);
			LevelInterface li = ui.Add<LevelInterface>();
			li.GameBoard = board;
			// The interface gets its own camera, a child of the Interface node and separate from
			// the board camera.
			li.CameraInterface = Camera(ui.transform, "InterfaceCamera", false).gameObject.Add<tk2dCamera>();
			li.Background = Sprite(ui.transform, "Background");
			li.Black = Fader(ui.transform, "Black", "black").gameObject;
			// The hint arrow is an inactive node at the scene root, not a child of Interface.
			GameObject arrow = Node("HintArrow", (Transform)null, false);
			li.HintArrow = arrow.Add<HintArrow>();
			li.HintArrow.Arrow = Sprite(arrow.transform, "Arrow", "hint_arrow");

			GameObject up = li.ToolbarUp = Node("ToolbarUp", ui);
			// Button returns a tk2dUIItem. The hover item added beside it is pointed at that same
			// tk2dUIItem through GetComponent on the next line.
			li.btMenu = Button(up.transform, "Menu", null, null, "menu").gameObject.Add<tk2dUIHoverItem>();
			li.btMenu.uiItem = li.btMenu.GetComponent<tk2dUIItem>();
			li.btSkip = Button(up.transform, "Skip", null, null, "skip");
			GameObject gold = Node("Gold", up);
			li.labelGold = gold.Add<labelCounter>();
			li.labelGold.label = Label(gold.transform, "value");
			Term(gold.transform, "caption", "gold");
			GameObject mode = Node("MatchMode", up);
			// ChangeMatchMode keeps its label on the "Mode" child; its Swap, Chain and Pop toggles
			// are added later, in BuildLevelDialogs.
			ChangeMatchMode cmm = mode.Add<ChangeMatchMode>();
			cmm._labelMatchMode = Label(Node("Mode", mode).transform, "label");
			GameObject moves = Node("Moves", up);
			interfaceMovements im = moves.Add<interfaceMovements>();
			Term(moves.transform, "caption", "moves");
			im.labelMoviments = Label(moves.transform, "left");
			// Two radial sprites are made: a plain one and a glow copy that also carries Glow.
			im.radial = Node("Radial", moves).Add<tk2dRadialSprite>();
			im.radial2 = Node("RadialGlow", moves).Add<tk2dRadialSprite>();
			im.radial2.gameObject.Add<Glow>();
			GameObject shuffle = Node("Shuffle", up);
			Shuffle sh = shuffle.Add<Shuffle>();
			sh.HaloSprite = Sprite(shuffle.transform, "Halo", "shuffle_halo");
			sh.ProgreesBar = ProgressBar(shuffle.transform);
			sh.btShuffle = HoverButton(shuffle.transform, "btShuffle", null, null, "shuffle");
			// The shuffle button starts disabled.
			sh.btShuffle.Enabled = false;

			li.TaskToolbar = Node("TaskToolbar", ui);
			// Four task buttons are made, Task1 to Task4, since n is i + 1. BuildLevelDialogs
			// reads indexes 0 to 3 of this array, so a shorter array would throw there.
			board.taskButtons = new GameObject[4];
			for (int i = 0; i < 4; i++) board.taskButtons[i] = TaskButton(li.TaskToolbar.transform, i + 1);

			li.ToolbarPowerUp = Node("ToolbarPowerUp", ui);
			// One gauge per power, each node named after its enum value, such as "Katana".
			foreach (PowerType p in new[] { PowerType.Katana, PowerType.Dragon, PowerType.Kunai, PowerType.Shuriken })
				PowerGauge(li.ToolbarPowerUp.transform, p);
			li.btRotateLeft = HoverButton(ui.transform, "RotateLeft");
			li.btRotateRight = HoverButton(ui.transform, "RotateRight");
			li.labelExtraMoves = Label(ui.transform, "labelExtraMoves");
			// The extra-moves label starts hidden.
			li.labelExtraMoves.gameObject.SetActive(false);

			// Dialogs are built last because they use parts made above: the task toolbar, the
			// "Moves" node of ToolbarUp, the board's task buttons, and the match-mode and shuffle
			// components.
			BuildLevelDialogs(li, cmm, sh);
		}

		static tk2dUIProgressBar ProgressBar(Transform parent)
		{
			// The progress bar and its clipped sprite share one node, and the bar draws through
			// that sprite.
			tk2dClippedSprite clip = Node("ProgressBar", parent).Add<tk2dClippedSprite>();
			tk2dUIProgressBar bar = clip.gameObject.Add<tk2dUIProgressBar>();
			bar.clippedSpriteBar = clip;
			return bar;
		}

		/// <summary>A goal button of the task bar; its "completed" label sits on the goal icon.</summary>
		static GameObject TaskButton(Transform parent, int n)
		{
			// The node is named with n as given, so n = 1 makes "Task1".
			GameObject go = Node("Task" + n, parent);
			go.Add<BoxCollider>();
			Match3Board.Task t = go.Add<Match3Board.Task>();
			t.HaloSprite = Sprite(go.transform, "Halo", "task_halo");
			t.ProgreesBar = ProgressBar(go.transform);
			// The task's particle system sits on its own "Particle" child.
			t.TaskParticle = Node("Particle", go).Add<ParticleSystem>();
			t.popProgress = Sprite(go.transform, "popProgress", "task_pop").gameObject;
			t.labelProgress = Label(Node("Progress", go).transform, "count");
			t.emptySprite = Sprite(go.transform, "Empty", "task_empty");
			t.taskSprite = Sprite(go.transform, "Icon");
			t.labelObjetiveCompleted = Term(t.taskSprite.transform, "completed", "completed");
			return go;
		}

		/// <summary>A power gauge: PowerUp with its use button (UsePowerUp, a direct child, inactive while charging).</summary>
		static void PowerGauge(Transform parent, PowerType type)
		{
			// The gauge node is named by its PowerType, so Katana gives "Katana".
			GameObject go = Node(type.ToString(), parent);
			go.Add<BoxCollider>();
			PowerUp p = go.Add<PowerUp>();
			p.PowerType = type;
			p.Base = Sprite(go.transform, "Base", "power_base").gameObject;
			p.Hint = Sprite(go.transform, "Hint", "power_hint").gameObject;
			p.Chain = Sprite(go.transform, "Chain", "power_chain").gameObject;
			p.GlowFill = Sprite(go.transform, "GlowFill", "power_glow");
			p.PowerBar = Node("PowerBar", go).Add<tk2dClippedSprite>();
			p.PowerBarGlow = Node("PowerBarGlow", go).Add<tk2dClippedSprite>();
			p.ToFill = Label(go.transform, "ToFill");
			p.Token = Sprite(go.transform, "Token");
			// The Use button is deactivated right after creation. Its Glow is its child, but
			// SpriteOff is a child of the gauge root, so deactivating Use does not hide SpriteOff.
			tk2dUIItem use = Button(go.transform, "Use");
			use.gameObject.SetActive(false);
			use.gameObject.Add<ScaleUpDown>();
			p.UsePowerUp = use.gameObject.Add<UsePowerUp>();
			Node("Colisao", use.gameObject);
			p.UsePowerUp.Glow = Sprite(use.transform, "Glow", "power_selected").gameObject;
			p.UsePowerUp.SpriteOff = Sprite(go.transform, "SpriteOff", "power_off").gameObject;
			// The use sprite is the lower-case enum name, so Katana gives "katana". If Button put
			// no tk2dSprite on this object, GetComponent returns null and the call throws.
			use.GetComponent<tk2dSprite>().SetSprite(type.ToString().ToLowerInvariant());
		}

		static void BuildLevelDialogs(LevelInterface li, ChangeMatchMode cmm, Shuffle sh)
		{
			Transform ui = li.transform;
			// The Start button gets the Interface object and the method name StartLevel.
			GameObject start = li.formLevelStart = Dialog(ui, "formLevelStart");
			li.labelLevelStart = Label(start.transform, "labelLevelStart");
			li.btStartLevel = Button(start.transform, "Start", ui.gameObject, "StartLevel", "start");
			frameTasks frame = Node("Goals", start).Add<frameTasks>();
			GameObject[] rows = new GameObject[4];
			// The four goal rows each get a "text" label and an "imageobjective" sprite under a
			// "sphere" child.
			for (int i = 0; i < 4; i++)
			{
				rows[i] = Node("Goal" + (i + 1), frame.gameObject);
				Label(rows[i].transform, "text");
				Sprite(Node("sphere", rows[i]).transform, "imageobjective");
			}
			// This reads the Task components that TaskButton added, so board.taskButtons must
			// already hold all four buttons.
			Match3Board.Task[] tasks = System.Array.ConvertAll(li.GameBoard.taskButtons, g => g.GetComponent<Match3Board.Task>());
			// Rows and board tasks are paired by index, so Goal1 goes with Task1, and so on.
			frame.BoardTask1 = tasks[0]; frame.BoardTask2 = tasks[1]; frame.BoardTask3 = tasks[2]; frame.BoardTask4 = tasks[3];
			frame.Task1 = rows[0]; frame.Task2 = rows[1]; frame.Task3 = rows[2]; frame.Task4 = rows[3];

			// The match-mode help is a child of formLevelStart, not of Interface.
			GameObject mm = Dialog(start.transform, "formHelpMatchMode", "matchmode");
			li.formHelpMatchMode = mm.Add<formHelp>();
			Term(mm.transform, "text", "helpmatchmode");
			string[] modes = { "Swap", "Chain", "Pop" };
			// For "Swap" this makes the toggle "Swap", with method "SwapMode", term "swap" and the
			// ChangeMatchMode object as target. Buttons are appended in the order Swap, Chain,
			// Pop.
			foreach (string m in modes)
				cmm.Buttons.Add(Toggle<tk2dUIToggleButton>(mm.transform, m, cmm.gameObject, m + "Mode", m.ToLowerInvariant()).gameObject);

			GameObject help = Dialog(ui, "formHelp", "help");
			formHelp fh = li.formHelp = help.Add<formHelp>();
			fh.labelHelp = Label(help.transform, "text");
			// Each help arrow is parented under the element it belongs to: the task toolbar, the
			// shuffle node, the interface and the moves gauge.
			fh.ArrowTaskBar = Fader(li.TaskToolbar.transform, "ArrowTaskBar", "help_arrow", false);
			fh.ArrowShuffle = Fader(sh.transform, "ArrowShuffle", "help_arrow", false);
			fh.ArrowRotate = Fader(ui, "ArrowRotate", "help_arrow", false);
			// Find("Moves") depends on the node name chosen in BuildLevel; if that name changed,
			// Find would return null and the arrow would get no parent.
			fh.ArrowTimer = Fader(li.ToolbarUp.transform.Find("Moves"), "ArrowTimer", "help_arrow", false);
			// formHelp and formHelpVideo share the same Close button and ShowHelp toggle.
			HelpButtons(help);
			GameObject video = Dialog(ui, "formHelpVideo", "help");
			formHelpVideo fv = li.formHelpVideo = video.Add<formHelpVideo>();
			fv.labelHelp = Label(video.transform, "text");
			fv.HelpImage = Sprite(video.transform, "HelpImage");
			HelpButtons(video);

			GameObject gh = li.formGameHelp = Dialog(ui, "formGameHelp", "gamehelp");
			formGameHelp fg = gh.Add<formGameHelp>();
			fg.Pages = new GameObject[5];
			// Five pages, page1 to page5, take their text from the terms gamehelp1 to gamehelp5.
			for (int i = 0; i < 5; i++) fg.Pages[i] = Term(gh.transform, "page" + (i + 1), "gamehelp" + (i + 1)).gameObject;
			fg.labelVersion = Label(gh.transform, "version");
			// Prior, Next and Close all target the game-help dialog itself.
			Button(gh.transform, "Prior", gh, "Prior", "prior");
			Button(gh.transform, "Next", gh, "Next", "next");
			Button(gh.transform, "Close", gh, "Close", "close");

			GameObject menu = li.formMenu = Dialog(ui, "formMenu", "menu");
			// The Options button has no target or method; only formMenu's btOptions field refers
			// to it.
			menu.Add<formMenu>().btOptions = Button(menu.transform, "Options", null, null, "options");
			Button(menu.transform, "GameHelp", menu, "ShowGameHelp", "help");
			Button(menu.transform, "Restart", ui.gameObject, "RestartLevel", "restart");
			LevelLink(menu.transform, "Village", "village", "village");
			Closer(menu.transform, "Close", menu, "continue");

			GameObject done = li.formLevelCompleted = Dialog(ui, "formLevelCompleted", "levelcompleted");
			formLevelCompleted fl = done.Add<formLevelCompleted>();
			// Each result is a value label with its caption as a child, made by ResultLabel.
			fl.lbMovements = ResultLabel(done, "Movements", "movesused");
			fl.lbMovementsRemain = ResultLabel(done, "MovementsRemain", "movesleft");
			fl.lbScore = ResultLabel(done, "Score", "score");
			fl.lbGoldTile = ResultLabel(done, "GoldTile", "goldtiles");
			fl.lbTotalGold = ResultLabel(done, "TotalGold", "totalgold");
			fl.lbPercenteCompleted = ResultLabel(done, "PercentCompleted", "completed");
			fl.LevelBar = Node("LevelBar", done).Add<tk2dClippedSprite>();
			fl.btContinue = LevelLink(done.transform, "Continue", "village", "continue").gameObject;

			GameObject nm = li.formNoMovesLeft = Dialog(ui, "formNoMovesLeft", "outofmoves");
			li.formNoMovesLeftLabel = Label(nm.transform, "text");
			// The UseExtraMoves button sends Buy5Hints to the Interface object.
			Button(nm.transform, "UseExtraMoves", ui.gameObject, "Buy5Hints", "useextramoves");
			Button(nm.transform, "Restart", ui.gameObject, "RestartLevel", "restart");
			// This variant has no extra-moves button, only Restart and the village link. The field
			// name is kept as written.
			GameObject nx = li.fornNoMovesLeftNoExtraMoves = Dialog(ui, "fornNoMovesLeftNoExtraMoves", "outofmoves");
			Term(nx.transform, "text", "noextramoves");
			Button(nx.transform, "Restart", ui.gameObject, "RestartLevel", "restart");
			LevelLink(nx.transform, "Village", "village", "village");
		}

		static void HelpButtons(GameObject dialog)
		{
			// Both help dialogs send CloseHelpVideo to themselves, including formHelp.
			Button(dialog.transform, "Close", dialog, "CloseHelpVideo", "close");
			// The toggle is created without a method name; it is switched on, and HelpToggle is
			// then set as its toggle message.
			tk2dUIToggleControl show = Toggle<tk2dUIToggleControl>(dialog.transform, "ShowHelp", dialog, null, "showhelp");
			show.IsOn = true;
			show.SendMessageOnToggleMethodName = "HelpToggle";
		}

		static TextMeshPro ResultLabel(GameObject dialog, string name, string caption)
		{
			// The caption is a child of the value label, so it moves with it.
			TextMeshPro value = Label(dialog.transform, name);
			Term(value.transform, "caption", caption);
			return value;
		}
	}
}
