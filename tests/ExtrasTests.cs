/*
 * Exercises the extras dialog, the credits scene, the rate prompt and its counters, the unlock
 * purchase and restore, the demo purchase popup, the cross-promotion scene and the formGreenLight
 * dialog. Each test drives a GameRun through typed clicks, keys and waits, then checks the show
 * output, the logged addresses and the game's singletons. Several tests restart on the same data
 * folder to check that a choice holds on the next start, and one serves a changed game list from a
 * local HTTP server to check the downloaded update.
 */
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Extras, credits, the rate prompt, the unlock purchase, the demo popup, cross promotion and Greenlight.
public class ExtrasTests
{
	/// <summary>
	/// True when a dialog with exactly that name is in the modal list and active; null entries in
	/// the list are skipped.
	/// </summary>
	static bool Open(string dialog) { return GameUtils.ModalDialogs.Exists(d => d != null && d.name == dialog && d.activeSelf); }

	[Fact]
	public void ExtrasDialogPrintsItsAddressesAndOpensTheRatePopup()
	{
		// The publisher argument picks which extras dialog opens: this run gets formExtras, the
		// run below gets formExtrasPellaNo with its own buttons.
		using (GameRun run = new GameRun("--publisher GoogleAndroidFree").WithPlayer())
		{
			string log = run.Do("click Extras", "click Privacy", "click VisitUs", "click Facebook", "click Twitter", "click MoreGames");
			Assert.True(Open("formExtras"));
			Assert.Contains("[OpenURL] http://www.garritix.com/policy", log);
			Assert.Contains("[OpenURL] https://www.facebook.com/GarriTix", log);
			Assert.Contains("[OpenURL] market://search?q=pub:Example Studio", log);
			// After 1.5 s the rate popup is expected at scale one.
			string show = run.Show("click Rate", "wait 1.5");
			Assert.Contains("RateDialog/text: If you enjoy the game", show);
			Assert.Equal(Vector3.one, GameObject.Find("RateDialog").transform.localScale);
			Assert.Contains("[OpenURL] market://details?id=com.example.villagematch", run.Do("click RateNow"));
			// 2.5 s after CloseRate the popup object is gone from the scene, not just hidden, and
			// closing extras must leave no modal dialog.
			run.Do("click CloseRate", "wait 2.5");
			Assert.Null(GameObject.Find("RateDialog"));
			run.Do("click Close");
			Assert.Empty(GameUtils.ModalDialogs);
		}
		using (GameRun run = new GameRun("--publisher PellaNo").WithPlayer())
		{
			string log = run.Do("click Extras", "click SecretsOfMagic");
			Assert.True(Open("formExtrasPellaNo"));
			Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.garritix.secretsofmagic", log);
			run.Do("click Close");
			Assert.Empty(GameUtils.ModalDialogs);
		}
	}

	[Fact]
	public void CreditsScrollAndReturnOnAClickEscapeOrTwoSecondsAfterTheEnd()
	{
		using (GameRun run = new GameRun().WithPlayer())
		{
			// Three seconds let the scene change finish before the scroll position is sampled; one
			// more second must move the scroll upward.
			string show = run.Show("click Extras", "click Credits", "wait 3");
			Assert.Contains("scene: credits", show);
			Assert.Contains("Credits/version: Version 2.9", show);
			float y = GameObject.Find("Scroll").transform.position.y;
			run.Do("wait 1");
			Assert.True(GameObject.Find("Scroll").transform.position.y > y);
			// A click, and below it Escape, end the credits early; left alone, the credits are
			// still up 14 s after opening and back at the menu 5 s later.
			run.Do("key Mouse0", "wait 3");
			Assert.Equal("mainmenu", Engine.ActiveScene);
			run.Do("click Extras", "click Credits", "wait 3", "key Escape", "wait 3");
			Assert.Equal("mainmenu", Engine.ActiveScene);
			run.Do("click Extras", "click Credits", "wait 14");
			Assert.Equal("credits", Engine.ActiveScene);
			run.Do("wait 5");
			Assert.Equal("mainmenu", Engine.ActiveScene);
		}
	}

	[Fact]
	public void RatePromptShowsOnTheThirdStartInThePlayersLanguageAndItsButtonsDoWhatTheySay()
	{
		using (GameRun run = new GameRun("--publisher GoogleAndroidFree").WithPlayer())
		{
			// The language chosen on the first start decides the prompt's language: the second
			// start shows no prompt after two seconds, the third does, titled in French.
			run.Do("click Options", "click French", "click OK");
			run.Restart("--publisher GoogleAndroidFree").Do("wait 2");
			Assert.False(RateControl.instance.formRate.gameObject.activeSelf);
			GameRun third = run.Restart("--publisher GoogleAndroidFree");
			string show = third.Show("wait 2");
			formRate form = RateControl.instance.formRate;
			Assert.True(form.gameObject.activeSelf);
			Assert.Contains("formRate(Clone)/title: Noter", show);
			// RemindLater hides the prompt without setting DontAsk, so the prompt may come back.
			third.Do("click RemindLater", "wait 1");
			Assert.False(form.gameObject.activeSelf);
			Assert.False(RateControl.instance.DontAsk);

			// Reopened directly to test RateNow, which hides the form and leaves DontAsk true on
			// the following start.
			form.Show();
			third.Do("wait 1");
			Assert.Contains("[OpenURL] market://details?id=com.example.villagematch", third.Do("click formRate(Clone)/RateNow"));
			Assert.False(form.gameObject.activeSelf);
			run.Restart("--publisher GoogleAndroidFree");
			Assert.True(RateControl.instance.DontAsk);
		}
	}

	[Fact]
	public void NoThanksOnTheRatePromptHoldsOnLaterStarts()
	{
		using (GameRun run = new GameRun().WithPlayer())
		{
			// Two restarts reach the third start, where the prompt is up and NoThanks is clicked;
			// that output must hold no [host] line.
			run.Restart();
			Assert.DoesNotContain("[host]", run.Restart().Do("wait 2", "click NoThanks"));
			run.Restart();
			Assert.True(RateControl.instance.DontAsk);
		}
	}

	[Fact]
	public void RatingFromTheExtrasPopupHoldsOnLaterStarts()
	{
		using (GameRun run = new GameRun().WithPlayer())
		{
			// Rating through the extras popup counts as well: the third start, which otherwise
			// prompts, shows nothing.
			run.Do("click Extras", "click Rate", "wait 1.5", "click RateNow");
			run.Restart();
			run.Restart().Do("wait 2");
			Assert.False(RateControl.instance.formRate.gameObject.activeSelf);
		}
	}

	[Fact]
	public void RateCountersAskAtTheEighthStartAfterTheFirstAndAtTheTenthLevelUnlessDeclined()
	{
		using (GameRun run = new GameRun())
		{
			// Counters are set by hand and Save evaluates them: with ShowCount 1, StartCount 7
			// does not ask, while 8 asks and resets StartCount to 0.
			RateControl rate = RateControl.instance;
			rate.ShowCount = 1;
			rate.StartCount = 7;
			rate.Save();
			Assert.False(rate.NeedShowRateScreen);
			rate.StartCount = 8;
			rate.Save();
			Assert.True(rate.NeedShowRateScreen);
			Assert.Equal(0, rate.StartCount);

			// EventCount 10 asks on its own and is reset to 0.
			rate.NeedShowRateScreen = false;
			rate.EventCount = 10;
			rate.Save();
			Assert.True(rate.NeedShowRateScreen);
			Assert.Equal(0, rate.EventCount);

			// After NoThanks, DontAsk wins over a full EventCount and is stored in PlayerPrefs as
			// 1.
			rate.NeedShowRateScreen = false;
			run.Do("wait 1");
			rate.formRate.Show();
			run.Do("wait 1", "click NoThanks");
			rate.EventCount = 10;
			rate.Save();
			Assert.True(rate.DontAsk);
			Assert.False(rate.NeedShowRateScreen);
			Assert.Equal(1, PlayerPrefs.GetInt("DontAsk", 0));
		}
	}

	[Fact]
	public void RemoveAdsAnswersUnpaidUntilATestPaysThenUnlocksForGood()
	{
		using (GameRun run = new GameRun().WithPlayer())
		{
			// The black message label carries the purchase status; its text is typed out, so the
			// check compares maxVisibleCharacters with the text length.
			TMPro.TextMeshPro label = Main.main.BlackMessage.labelBlack;
			run.Do("click btRemoveAds");
			Assert.Equal("Please wait...", label.text);
			Assert.Contains("[Billing] Purchase unlockalllevels: not paid", run.Do("wait 1"));
			Assert.Equal("Purchase failed.", label.text);
			Assert.True(label.gameObject.activeSelf && label.maxVisibleCharacters >= label.text.Length);
			// The failure message is still up 2.5 s after it appears and gone by 3 s.
			run.Do("wait 2.5");
			Assert.True(label.gameObject.activeSelf);
			run.Do("wait 0.5");
			Assert.False(label.gameObject.activeSelf);
			Assert.False(Main.main.SaveData.UnlockedGame);

			// Makes the next purchase succeed; the unlock is then written to save.sav, and the
			// next start logs no ad line and keeps the RemoveAds button hidden.
			UnityPurchasing.StandInPaysNextPurchase = true;
			run.Do("click btRemoveAds", "wait 3");
			Assert.True(Main.main.SaveData.UnlockedGame);
			Assert.False(label.gameObject.activeSelf);
			Assert.False(RemoveAds.instance.gameObject.activeSelf);
			Assert.Contains("\"UnlockedGame\":true", File.ReadAllText(Path.Combine(run.DataDir, "save.sav")));
			using (GameRun next = run.Restart())
			{
				Assert.DoesNotContain("[Ads]", next.Log);
				Assert.False(RemoveAds.instance.gameObject.activeSelf);
			}
		}
		using (GameRun run = new GameRun("--publisher iOSFree").WithPlayer())
		{
			TMPro.TextMeshPro label = Main.main.BlackMessage.labelBlack;
			// On the restore path the wait message is still shown at 2 s, the answer arrives one
			// second later and clears three seconds after that.
			run.Do("click btRestorePurchases", "wait 2");
			Assert.Equal("Please wait...", label.text);
			run.Do("wait 1");
			Assert.Equal("No purchase to restore.", label.text);
			Assert.True(label.maxVisibleCharacters >= label.text.Length);
			run.Do("wait 3");
			Assert.False(label.gameObject.activeSelf);
		}
	}

	[Fact]
	public void DemoPurchasePopupCyclesItsImagesBuyPrintsTheAddressAndEscapeCloses()
	{
		using (GameRun run = new GameRun("--demo").WithPlayer())
		{
			// Level 11 with IntroGame set makes Play open the Purchase popup in a demo run.
			Main.main.player.Level = 11;
			Main.main.player.Messages.IntroGame = true;
			string show = run.Show("click Play", "wait 4");
			Purchase popup = Object.FindObjectOfType<Purchase>();
			Assert.Contains("Purchase/title: Buy", show);
			Assert.Contains("Purchase/text: 100 levels to play", show);
			Assert.DoesNotContain("AlreadyBought", show);
			// The large image starts at purchase1 and moves to purchase2 5 s later; clicking
			// Image5 jumps to purchase5, activates that button's first child and changes the text.
			Assert.Equal("purchase1", popup.ButtonBig.sprite.name);
			run.Do("wait 5");
			Assert.Equal("purchase2", popup.ButtonBig.sprite.name);
			run.Do("click Image5");
			Assert.Equal("purchase5", popup.ButtonBig.sprite.name);
			Assert.True(popup.Button5.transform.GetChild(0).gameObject.activeSelf);
			Assert.Contains("Purchase/text: No ads", run.Show());
			Assert.Contains("[OpenURL] http://links.example/full-version", run.Do("click Buy"));
			// Escape closes the popup, and 2.5 s later it is destroyed.
			run.Do("key Escape", "wait 2.5");
			Assert.Null(Object.FindObjectOfType<Purchase>());
		}
	}

	[Fact]
	public void CrossPromotionListsThePublishersGamesAndItsButtonsPrintLinks()
	{
		using (GameRun run = new GameRun().WithPlayer())
		{
			// The default publisher lists Game One and Game Two but not Three; GoogleAndroidFree
			// below lists only Game Three, with its own link.
			string show = run.Show("click Extras", "click CrossPromotion", "wait 3");
			Assert.Contains("scene: crosspromotion", show);
			Assert.Contains("GamesArea/Placeholder Game One/New/caption: New", show);
			Assert.Contains("GamesArea/Placeholder Game Two/Discount/label: 30% off", show);
			Assert.DoesNotContain("Placeholder Game Three", show);
			crosspromotion_games games = crosspromotion_games.instance;
			string first = games.CurrentAvatar.Game.Name;
			Assert.Equal(games.CurrentAvatar.BannerSprite, games.Banner.sprite);
			// Right moves to another game and the banner follows it; Left returns to the first.
			run.Do("click Right");
			Assert.NotEqual(first, games.CurrentAvatar.Game.Name);
			Assert.Equal(games.CurrentAvatar.BannerSprite, games.Banner.sprite);
			// The test branches on which game is current after Right: PlayFree is expected to
			// print Game One's link, MoreInfo Game Two's.
			bool one = games.CurrentAvatar.Game.Name == "Placeholder Game One";
			Assert.Contains(one ? "[OpenURL] http://links.example/game-one" : "[OpenURL] http://links.example/game-two", run.Do(one ? "click PlayFree" : "click MoreInfo"));
			run.Do("click Left");
			Assert.Equal(first, games.CurrentAvatar.Game.Name);
			string log = run.Do("click Email", "click Facebook", "click Twitter");
			Assert.Contains("[OpenURL] mailto:games@example.com?subject=Village%20Match", log);
			Assert.Contains("[OpenURL] https://twitter.com/example", log);
			run.Do("click Close", "wait 3");
			Assert.Equal("mainmenu", Engine.ActiveScene);
		}
		using (GameRun run = new GameRun("--publisher GoogleAndroidFree").WithPlayer())
		{
			string show = run.Show("click Extras", "click CrossPromotion", "wait 3");
			Assert.Contains("GamesArea/Placeholder Game Three/title", show);
			Assert.DoesNotContain("Placeholder Game One", show);
			Assert.Contains("[OpenURL] http://links.example/game-three-android", run.Do("click PlayFree"));
		}
	}

	[Fact]
	public void CrossPromotionUsesTheListDownloadedFromTheLocalServerOnTheNextVisit()
	{
		// Builds a server folder from the shipped cross-promotion data with each three- file
		// renamed to four-, four-icon.png removed, the names in games.txt changed and GamePlatform
		// 13 replaced by 0.
		string dir = Path.Combine(Path.GetTempPath(), "crossserver-" + System.Guid.NewGuid().ToString("N"));
		string shipped = Path.Combine(Engine.StreamingAssetsFolder, "crosspromotion");
		Directory.CreateDirectory(Path.Combine(dir, "iconsbanners"));
		foreach (string f in Directory.GetFiles(Path.Combine(shipped, "iconsbanners")))
			File.Copy(f, Path.Combine(dir, "iconsbanners", Path.GetFileName(f)).Replace("three-", "four-"));
		File.Delete(Path.Combine(dir, "iconsbanners", "four-icon.png"));
		File.WriteAllText(Path.Combine(dir, "games.txt"), File.ReadAllText(Path.Combine(shipped, "games.txt"))
			.Replace("Three", "Four").Replace("three", "four").Replace("\"GamePlatform\":13", "\"GamePlatform\":0"));
		// Binding to port 0 lets the system pick a free port; the listener is stopped so the
		// Python http.server can take it.
		TcpListener free = new TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		ProcessStartInfo start = new ProcessStartInfo("python3", "-m http.server --bind 127.0.0.1 " + port + " --directory " + dir)
		{ UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
		using (Process server = Process.Start(start))
		{
			try
			{
				server.BeginOutputReadLine();
				server.BeginErrorReadLine();
				// Polls up to 100 times, 100 ms apart, giving the server about ten seconds to
				// accept connections; the test goes on either way.
				for (int i = 0; i < 100 && !Listening(port); i++) System.Threading.Thread.Sleep(100);
				using (GameRun run = new GameRun("--update-url http://127.0.0.1:" + port + "/").WithPlayer())
				{
					// The first visit downloads the list but still shows the shipped one; the
					// banner is fetched and the removed icon is not.
					string show = run.Show("click Extras", "click CrossPromotion", "wait 4");
					Assert.DoesNotContain("Placeholder Game Four", show);
					Assert.Contains("CrossPromotion - Update Completed", run.Log);
					Assert.True(File.Exists(Path.Combine(run.DataDir, "crosspromotion", "iconsbanners", "four-banner.png")));
					Assert.False(File.Exists(Path.Combine(run.DataDir, "crosspromotion", "iconsbanners", "four-icon.png")));
					// Reopening the scene reads the downloaded list, which now shows Game Four.
					show = run.Show("click Close", "wait 3", "click Extras", "click CrossPromotion", "wait 3");
					Assert.Contains("GamesArea/Placeholder Game Four/title: Placeholder Game Four", show);
				}
			}
			finally
			{
				// The server is killed and awaited before its folder is deleted.
				server.Kill();
				server.WaitForExit();
				Directory.Delete(dir, true);
			}
		}
	}

	/// <summary>
	/// True when a TCP connection to the port on loopback succeeds; a refused connection throws
	/// SocketException and gives false.
	/// </summary>
	static bool Listening(int port)
	{
		try { using (new TcpClient("127.0.0.1", port)) return true; }
		catch (SocketException) { return false; }
	}

	[Fact]
	public void GreenlightShowsOncePerStartLaterAsksAgainNextStartNoThanksStopsIt()
	{
		using (GameRun run = new GameRun().WithPlayer())
		{
			// The first run uses the default publisher; this restart's publisher argument brings
			// up formGreenLight two seconds in.
			using (GameRun steam = run.Restart("--publisher Steam"))
			{
				steam.Do("wait 2");
				Assert.True(Open("formGreenLight"));
				string log = steam.Do("click Forgotten", "click Secrets");
				Assert.Contains("[OpenURL] http://tiny.cc/Greenlight-Forgotten", log);
				Assert.Contains("[OpenURL] http://tiny.cc/Greenlight-Secrets", log);
				GameObject button = MainMenu.instance.btGreenLight;
				float x = button.transform.localPosition.x;
				// Later closes the dialog and slides the button right by more than one unit;
				// within 3 s it is back at its old x, and clicking it reopens the dialog.
				steam.Do("click Later");
				Assert.True(button.activeSelf && button.transform.localPosition.x > x + 1);
				steam.Do("wait 3");
				Assert.Equal(x, button.transform.localPosition.x, 0);
				Assert.Empty(GameUtils.ModalDialogs);
				steam.Do("click btGreenLight", "wait 1");
				Assert.True(Open("formGreenLight"));
			}
			using (GameRun steam = run.Restart("--publisher Steam"))
			{
				// NoThanks clears ShowGreenLight and writes it to save.sav; the third start then
				// opens no dialog but still shows the button.
				steam.Do("wait 2", "click NoThanks", "wait 1");
				Assert.False(Main.main.SaveData.ShowGreenLight);
				Assert.Contains("\"ShowGreenLight\":false", File.ReadAllText(Path.Combine(run.DataDir, "save.sav")));
			}
			using (GameRun steam = run.Restart("--publisher Steam"))
			{
				steam.Do("wait 3");
				Assert.Empty(GameUtils.ModalDialogs);
				Assert.True(MainMenu.instance.btGreenLight.activeSelf);
			}
		}
	}
}
