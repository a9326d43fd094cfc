// Scene "loading" (the persistent Main object and the desktop splash) and the prefabs it loads by name.
using TMPro;
using UnityEngine;
using static GameHost.Build;

namespace GameHost
{
	public static partial class Scenes
	{
		static void BuildLoading()
		{
			GameObject root = Node("Main");
			Main main = root.Add<Main>();
			// SaveData starts with an empty player list rather than null, so code that reads
			// playerList finds a list with no entries.
			main.SaveData = new SaveData { playerList = new System.Collections.Generic.List<Player>() };
			MainConfig config = root.Add<MainConfig>();
			main.MainConfig = config;
			// Only the publisher, demo and cheat flags come from Game.Options, which are the
			// command-line switches. Greenlight voting, full game, external translation and
			// language auto-detection are fixed here for every start.
			config.Publisher = Game.Options.Publisher;
			config.VoteForGreenlight = true;
			config.Demo = Game.Options.Demo;
			config.CheatMode = Game.Options.Cheats;
			config.FullGame = false;
			config.ExternalTranslation = false;
			config.GameLanguage = GameLanguage.AutoDetect;
			root.Add<tk2dUIManager>();
			root.Add<RateControl>().LevelsToIgnore.AddRange(new[] { "loading", "intro", "scene1" });

			// GameCursor is handed the MeshRenderer that Sprite put on the same object.
			tk2dSprite cursor = Sprite(root.transform, "GameCursor", "cursor");
			main.GameCursor = cursor.gameObject.Add<GameCursor>();
			main.GameCursor.Renderer = cursor.GetComponent<MeshRenderer>();

			// Game.Unreachable never blocks objects under a BlackMessage, so anything placed here
			// stays clickable even while a dialog is open. Its label starts inactive and its
			// sprite is built inactive.
			GameObject black = Node("BlackMessage", root.transform);
			main.BlackMessage = black.Add<BlackMessage>();
			main.BlackMessage.labelBlack = Label(black.transform, "labelBlack");
			main.BlackMessage.labelBlack.gameObject.SetActive(false);
			main.BlackMessage.BlackSprite = Sprite(black.transform, "BlackSprite", "black", false);

			// Game.Unreachable also never blocks objects under a Canvas. BuildVersion is a uGUI
			// text under this canvas, so Show lists it once it has text.
			GameObject canvas = UiNode("MainCanvas", root.transform);
			main.MainCanvas = canvas.Add<Canvas>();
			config.BuildVersion = UiNode("BuildVersion", canvas.transform).Add<TextMeshProUGUI>();

			// With a null parent this camera is a root of the scene, outside Main. It is tagged
			// MainCamera and sits at z -10.
			Camera(null, "Camera", true);
			GameObject splash = Node("LoadingScreen");
			LoadingScreen screen = splash.Add<LoadingScreen>();
			screen.SplashSprites = Node("Splash", splash.transform).Add<SpriteRenderer>();
			screen.Black = Fader(splash.transform, "Black", "black", false);
		}

		/// <summary>
		/// Each builder makes one object now, and it is registered under the name the scripts load.
		/// The dialog prefabs come from Dialog, so their roots start inactive.
		/// </summary>
		static void RegisterBootPrefabs()
		{
			Engine.RegisterPrefab("prefab_soundmanager", Node("SoundManager").Add<SoundManager>().gameObject);
			Engine.RegisterPrefab("prefab_loading", BuildLoadingOverlay());
			Engine.RegisterPrefab("formQuitGame", BuildQuitGame());
			Engine.RegisterPrefab("formGameMode", BuildGameMode());
			Engine.RegisterPrefab("formOptions", BuildOptions());
			Engine.RegisterPrefab("formRate", BuildRate());
		}

		static GameObject BuildLoadingOverlay()
		{
			GameObject root = Node("prefab_loading");
			Loading loading = root.Add<Loading>();
			loading.SpriteFadeInOutBlack = Fader(root.transform, "Black", "black");
			// The same fader object serves as both the fading sprite and the Black object.
			loading.Black = loading.SpriteFadeInOutBlack.gameObject;
			loading.SpriteFadeInOutLogo = Fader(root.transform, "Logo", "logo");
			loading.SpriteFadeInOutGeisha = Fader(root.transform, "Geisha", "loading-geisha");
			loading.label = Label(root.transform, "label", "Loading");
			return root;
		}

		static GameObject BuildQuitGame()
		{
			GameObject d = Dialog(null, "formQuitGame", "quitgame");
			d.Add<formQuitGame>();
			// The buttons send their methods to the dialog root, which is where formQuitGame sits.
			Button(d.transform, "Quit", d, "QuitGame", "quit");
			Button(d.transform, "Close", d, "CloseQuitGame", "cancel");
			return d;
		}

		static GameObject BuildGameMode()
		{
			GameObject d = Dialog(null, "formGameMode", "gamemode");
			formGameMode form = d.Add<formGameMode>();
			// Here toggle 0 is Challenge and toggle 1 is Relaxed. In formOptions the order is
			// reversed.
			form.GameModeGroup = Group(d.transform, "GameModeGroup", d, "GameModeChange", "Challenge", "Relaxed");
			Button(d.transform, "OK", d, "Ok", "ok");
			Button(d.transform, "Cancel", d, "Cancel", "cancel");
			return d;
		}

		static GameObject BuildOptions()
		{
			GameObject d = Dialog(null, "formOptions", "options");
			interfaceOptions form = d.Add<interfaceOptions>();
			// The sliders are bare scrollbars, so the host's slide command sets their Value
			// directly.
			form.MusicVolume = Node("MusicVolume", d.transform).Add<tk2dUIScrollbar>();
			form.SFXVolume = Node("SFXVolume", d.transform).Add<tk2dUIScrollbar>();
			form.SfxSliderButton = Button(form.SFXVolume.transform, "SfxSliderButton");
			form.cbFullScreen = Toggle<tk2dUIToggleControl>(d.transform, "FullScreen", null, null, "fullscreen");
			form.cbCustomCursor = Toggle<tk2dUIToggleControl>(d.transform, "CustomCursor", null, null, "customcursor");
			form.cbShowHelp = Toggle<tk2dUIToggleControl>(d.transform, "ShowHelp", null, null, "showhelp");
			form.cbShowHints = Toggle<tk2dUIToggleControl>(d.transform, "ShowHints", null, null, "showhints");
			// Group gives each toggle a null target and no click method, so the next lines wire
			// them. A mode click then calls a method named after the mode on the dialog, and no
			// change message is sent.
			form.GameModeGroup = Group(d.transform, "GameModeGroup", null, null, "Relaxed", "Challenge");
			form.GameModeGroup.ToggleBtns[0].uiItem.SendMessageOnClickMethodName = "Relaxed";
			form.GameModeGroup.ToggleBtns[1].uiItem.SendMessageOnClickMethodName = "Challenge";
			string[] languages = { "English", "French", "Russian", "German", "Polish", "Czech", "Portuguese", "Italian", "Spanish" };
			// Each language button's caption is its name in lower case, as Group passes it. Its
			// click method is the capitalized name, so clicking French calls French on the dialog.
			form.LanguageGroup = Group(d.transform, "LanguageGroup", null, null, languages);
			foreach (tk2dUIToggleButton b in form.GameModeGroup.ToggleBtns) b.uiItem.sendMessageTarget = d;
			for (int i = 0; i < languages.Length; i++)
			{
				form.LanguageGroup.ToggleBtns[i].uiItem.sendMessageTarget = d;
				form.LanguageGroup.ToggleBtns[i].uiItem.SendMessageOnClickMethodName = languages[i];
			}
			form.btAchievements = Button(d.transform, "Achievements", d, "Achievements", "achievements").gameObject;
			Button(d.transform, "VisitUs", d, "VisitUs", "visitus");
			form.btPrivacy = Button(d.transform, "Privacy", d, "Privacy", "privacy").gameObject;
			// OK and Cancel get no target or method; interfaceOptions receives them as fields
			// instead.
			form.btOk = Button(d.transform, "OK", null, null, "ok");
			form.btCancel = Button(d.transform, "Cancel", null, null, "cancel");
			return d;
		}

		static GameObject BuildRate()
		{
			// formRate is a uGUI root built inactive. Its buttons call their methods on the
			// formRate root through persistent listeners.
			GameObject root = UiNode("formRate", null, false);
			formRate form = root.Add<formRate>();
			Term(root.transform, "title", "rate");
			Term(root.transform, "text", "ratetext");
			form.btRateNow = UiButton(root.transform, "RateNow", root, "RateNow", "ratenow");
			UiButton(root.transform, "RemindLater", root, "RemindLater", "remindlater");
			UiButton(root.transform, "NoThanks", root, "NoThanks", "nothanks");
			return root;
		}
	}
}
