// Scenes "intro" and "village", and the prefabs the village loads by name (VillageGoal, LevelArt, UnlockParticles).
// The village content: buy1..buy20 in five groups of four, buyN costs 100*N gold, gives N extra moves and reveals
// buildingN under "Buildings"; buy1..buy4 (Buy.Bt1..Bt4) unlock Katana, Shuriken, Kunai and Dragon.
using System.Collections.Generic;
using UnityEngine;
using static GameHost.Build;

namespace GameHost
{
	public static partial class Scenes
	{
		static void RegisterVillageScenes()
		{
			Engine.RegisterScene("intro", BuildIntro);
			Engine.RegisterScene("village", BuildVillage);
		}

		static void RegisterVillagePrefabs()
		{
			// VillageGoal is a label, an icon and a Check sprite built with the false flag.
			GameObject goal = Node("VillageGoal");
			Goal g = goal.Add<Goal>();
			g.labelObjective = Label(goal.transform, "label");
			g.Check = Sprite(goal.transform, "Check", "check", false).gameObject;
			g.Sprite = Sprite(goal.transform, "icon");
			Engine.RegisterPrefab("VillageGoal", goal);

			// LevelArt is built with no target, and its target is then set to its own object, so
			// each instance sends PlayLevel to itself.
			tk2dUIItem art = Button(null, "LevelArt", null, "PlayLevel");
			art.sendMessageTarget = art.gameObject;
			art.gameObject.Add<LevelArt>();
			Label(art.transform, "label");
			Engine.RegisterPrefab("LevelArt", art.gameObject);

			// UnlockParticles is only a MeshRenderer and a ParticleSystem; BuildVillage loads it
			// by this name.
			GameObject particles = Node("UnlockParticles");
			particles.Add<MeshRenderer>();
			particles.Add<ParticleSystem>();
			Engine.RegisterPrefab("UnlockParticles", particles);
		}

		static void BuildIntro()
		{
			Camera(null, "Camera", true);
			GameObject root = Node("Intro");
			Intro intro = root.Add<Intro>();
			intro.BtSkip = Button(root.transform, "Skip", root, "Skip", "skip").gameObject;
			IntroImage[] images = new IntroImage[3];
			// Three images, intro1 to intro3, are linked through NextIntro, with each image
			// pointing at the next.
			for (int i = 0; i < 3; i++)
			{
				GameObject img = Node("intro" + (i + 1), root);
				images[i] = img.Add<IntroImage>();
				images[i].Sprite = img.Add<SpriteRenderer>();
				if (i > 0) images[i - 1].NextIntro = images[i];
				// Each image gets captions n = 2i + 1 and 2i + 2, so image 0 has captions 1 and 2,
				// and image 2 has captions 5 and 6.
				for (int n = 2 * i + 1; n <= 2 * i + 2; n++)
				{
					TMPro.TextMeshPro caption = Term(img.transform, "caption" + n, "intro" + n);
					// Alpha 0 makes each caption fully transparent at the start.
					caption.color = new Color(0, 0, 0, 0);
					IntroLabel label = caption.gameObject.Add<IntroLabel>();
					// Caption n is paired with the audio "voice-intro" plus n and a Duration of 3.
					label.AudioName = "voice-intro" + n;
					label.Duration = 3;
					images[i].Labels.Add(label);
				}
			}
			intro.FirstIntro = images[0];
			intro.LastIntro = images[2];
		}

		static void BuildVillage()
		{
			// The UI camera object is also the village root; the Play, toolbar and mobile-menu
			// buttons send their messages to it.
			GameObject root = Camera(null, "UICamera", true).gameObject;
			root.Add<tk2dUICamera>();
			Village v = root.Add<Village>();
			v.Black = Fader(null, "Black", "black", false);
			// The cast yields null if nothing is found under "UnlockParticles".
			v.UnlockParticleSystem = (GameObject)Resources.Load("UnlockParticles");

			Transform buildings = Node("Buildings").transform;
			// The "home" building is the only building created active; each buy item adds its own
			// inactive building below.
			Building(buildings, "home", true);
			v.AnimationBuilding = Sprite(buildings, "AnimationBuilding", "construction", false).gameObject;
			Node("Particles", v.AnimationBuilding).Add<ParticleSystem>();

			v.guiBuy = Node("guiBuy");
			string[] powers = { "katana", "shuriken", "kunai", "dragon" };
			VillageGroup[] groups = new VillageGroup[5];
			for (int g = 0; g < 5; g++)
			{
				// Only Group1 is created active, since g == 0 holds only for the first panel.
				GameObject panel = Node("Group" + (g + 1), v.guiBuy, g == 0);
				groups[g] = panel.Add<VillageGroup>();
				groups[g].Group = g + 1;
				groups[g].Buttons = new VillageBuyItem[4];
				for (int k = 0; k < 4; k++)
				{
					// For g = 2 and k = 1, n is 10, giving sprite "buy10", icon "icon10" and
					// building "building10".
					int n = g * 4 + k + 1;
					tk2dSprite s = Sprite(panel.transform, "buy" + n, "icon" + n);
					s.gameObject.Add<BoxCollider>();
					VillageBuyItem item = s.gameObject.Add<VillageBuyItem>();
					item.BuySprite = "icon" + n;
					item.GoldNeeded = 100 * n;
					item.ExtraMoves = n;
					item.ObjectsToShow = new List<GameObject> { Building(buildings, "building" + n, false) };
					item.Check = Sprite(s.transform, "Check", "check", false).gameObject;
					item.btOff = Sprite(s.transform, "btOff", "buy-off").gameObject;
					item.btOn = Sprite(s.transform, "btOn", "buy-on", false).gameObject;
					// Only n from 1 to 4 unlocks a power, so n = 1 gives "unlockkatana".
					if (n <= 4) item.PowerUpToUnlock = "unlock" + powers[n - 1];
					groups[g].Buttons[k] = item;
					v.VillageBuyButtons.Add(s.gameObject);
				}
			}
			// Every group gets references to all five groups, itself included.
			foreach (VillageGroup g in groups)
			{
				g.group1 = groups[0]; g.group2 = groups[1]; g.group3 = groups[2]; g.group4 = groups[3]; g.group5 = groups[4];
			}

			v.guiPlay = Node("guiPlay");
			Button(v.guiPlay.transform, "Play", root, "PlayLevel", "play");
			v.ToolBarUp = Node("ToolBarUp");
			// The labels are named "Level", "Gold" and "ExtraMoves", and each carries a
			// PlayerLabel set to that value.
			foreach (PlayerLabelInfo info in new[] { PlayerLabelInfo.Level, PlayerLabelInfo.Gold, PlayerLabelInfo.ExtraMoves })
				Label(v.ToolBarUp.transform, info.ToString()).gameObject.Add<PlayerLabel>().Info = info;
			Button(v.ToolBarUp.transform, "Goals", root, "ShowGoals", "goals");
			Button(v.ToolBarUp.transform, "Menu", root, "Menu", "menu");
			// The three guide arrows are root-level faders built with the false flag.
			v.ArrowGoal = Fader(null, "ArrowGoal", "arrow", false);
			v.ArrowPlay = Fader(null, "ArrowPlay", "arrow", false);
			v.ArrowFirstBuilding = Fader(null, "ArrowFirstBuilding", "arrow", false);

			GameObject d = Dialog(null, "formGeisha", "geisha");
			v.formGeisha = d.Add<formGeisha>();
			v.formGeisha.TextLabel = Label(d.transform, "text");
			Closer(d.transform, "Close", d, "ok");
			d = Dialog(null, "formSamurai", "samurai");
			v.formSamurai = d.Add<formSamurai>();
			v.formSamurai.TextLabel = Label(d.transform, "text");
			Closer(d.transform, "Close", d, "ok");

			d = Dialog(null, "formHint");
			// VillageHint is a plain object, not a component; it only holds the hint dialog and
			// its parts.
			v.Hint = new VillageHint { formHint = d, hintTitle = Label(d.transform, "title"), hintDescription = Label(d.transform, "text"), hintSprite = Sprite(d.transform, "picture") };
			Closer(d.transform, "Close", d, "close");

			d = Dialog(null, "formBuy");
			// Bt1 to Bt4 are the four items of the first group.
			VillageBuy buy = v.Buy = new VillageBuy { formBuy = d, Bt1 = groups[0].Buttons[0], Bt2 = groups[0].Buttons[1], Bt3 = groups[0].Buttons[2], Bt4 = groups[0].Buttons[3] };
			buy.BuyTitle = Label(d.transform, "title");
			buy.BuyDescription = Label(d.transform, "text");
			buy.BuySprite = Sprite(d.transform, "picture");
			buy.BuyExtraMoves = Node("BuyExtraMoves", d);
			buy.BuyExtraMovesLabel = Label(buy.BuyExtraMoves.transform, "label");
			buy.UnlockPower = Node("UnlockPower", d);
			buy.UnlockPowerLabel = Label(buy.UnlockPower.transform, "label");
			buy.PriceLabel = Label(d.transform, "Price");
			buy.InssuficientGold = Term(d.transform, "InsufficientGold", "insufficientgold").gameObject;
			buy.BuyButton = HoverButton(d.transform, "Buy", null, null, "buy");
			// ButtonBuy and BuyButton refer to the same button, one as its tk2dUIItem.
			buy.ButtonBuy = buy.BuyButton.uiItem;
			Closer(d.transform, "Close", d, "close");

			d = v.formGoals = Dialog(null, "formGoals", "goals");
			d.Add<formGoals>().Goals = Node("List", d);
			Closer(d.transform, "Close", d, "close");

			d = v.guiSelectLevel = Dialog(null, "guiSelectLevel", "selectlevel");
			d.Add<formSelectLevel>().Levels = Node("Levels", d);
			Button(d.transform, "Next", d, "Next", "next");
			Button(d.transform, "Prior", d, "Prior", "prior");
			Closer(d.transform, "Close", d, "close");

			d = v.formEnjoy = Dialog(null, "formEnjoy");
			Enjoy enjoy = d.Add<Enjoy>();
			enjoy.labelHello = Label(d.transform, "hello");
			enjoy.Arrow = Sprite(d.transform, "Arrow", "arrow").gameObject;
			// Each formEnjoy button is named after the method it sends to the dialog, so Rate
			// sends "Rate".
			foreach (string[] b in new[] { new[] { "Rate", "rate" }, new[] { "UnlockNow", "unlocknow" }, new[] { "WatchAD", "watchad" }, new[] { "Close", "close" } })
				Button(d.transform, b[0], d, b[0], b[1]);

			d = v.formMenuMobile = Dialog(null, "formMenuMobile", "menu");
			// These buttons target the village root; Close maps to CloseMenu, and the others send
			// their own name.
			foreach (string[] b in new[] { new[] { "MainMenu", "mainmenu" }, new[] { "Options", "options" }, new[] { "Quit", "quit" }, new[] { "Close", "close" } })
				Button(d.transform, b[0], root, b[0] == "Close" ? "CloseMenu" : b[0], b[1]);

			// The ending is an inactive root node holding six captions, ending1 to ending6, the
			// two portraits and a NextEnding button.
			GameObject ending = Node("Ending", (Transform)null, false);
			VillageEnding e = v.Ending = new VillageEnding { Ending = ending };
			GameObject[] captions = new GameObject[6];
			for (int i = 0; i < 6; i++) captions[i] = Term(ending.transform, "labelEnding" + (i + 1), "ending" + (i + 1)).gameObject;
			e.labelEnding1 = captions[0]; e.labelEnding2 = captions[1]; e.labelEnding3 = captions[2];
			e.labelEnding4 = captions[3]; e.labelEnding5 = captions[4]; e.labelEnding6 = captions[5];
			e.Geisha = Sprite(ending.transform, "Geisha", "geisha").gameObject;
			e.Samurai = Sprite(ending.transform, "Samurai", "samurai").gameObject;
			Button(ending.transform, "NextEnding", root, "NextEnding", "next");

			// The village places the unlock panel at the scene root.
			BuildRemoveAdsPanel(null);
		}

		static GameObject Building(Transform parent, string name, bool active)
		{
			tk2dSprite s = Sprite(parent, name, name, active);
			s.gameObject.Add<BoxCollider>();
			VillageBuilding b = s.gameObject.Add<VillageBuilding>();
			// A building's hint name and hint sprite are both its node name.
			b.HintName = name;
			b.HintSprite = name;
			return s.gameObject;
		}
	}
}
