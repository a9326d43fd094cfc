// The extras: scene "credits", the additive popups "rate" and "purchase", scene "crosspromotion" and its tile prefab.
using UnityEngine;
using UnityEngine.UI;
using static GameHost.Build;

namespace GameHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// Loading a scene by name runs its builder. Credits and crosspromotion each build their
		/// own main camera; the additive popups rate and purchase build none.
		/// </summary>
		static void RegisterExtraScenes()
		{
			Engine.RegisterScene("credits", BuildCredits);
			Engine.RegisterScene("rate", BuildRatePopup);
			Engine.RegisterScene("purchase", BuildPurchase);
			Engine.RegisterScene("crosspromotion", BuildCrossPromotion);
		}

		/// <summary>
		/// The Avatar tile is built once here and registered by name.
		/// </summary>
		static void RegisterExtraPrefabs() { Engine.RegisterPrefab("Avatar", BuildAvatar()); }

		static void BuildCredits()
		{
			Camera(null, "Camera", true);
			Credits credits = Node("Credits").Add<Credits>();
			credits.MinY = -600;
			credits.MaxY = 600;
			credits.CreditsTime = 12;
			// The scroll holds the title and the terms credits1 through credits5. Each is named
			// after its key, so an object named credits3 shows term credits3.
			credits.Scroll = Node("Scroll", credits.gameObject);
			Term(credits.Scroll.transform, "title", "credits");
			for (int i = 1; i <= 5; i++) Term(credits.Scroll.transform, "credits" + i, "credits" + i);
			// The version label starts empty, and Show skips empty texts until something writes to
			// it.
			credits.versionlabel = Label(credits.transform, "version");
		}

		// Additive popups: one root each, as Rate/Purchase destroy only their own object.
		static void BuildRatePopup()
		{
			GameObject root = Node("RateDialog");
			root.Add<Rate>().Black = Fader(root.transform, "Black", "black");
			Term(root.transform, "title", "rate");
			Term(root.transform, "text", "ratetext");
			Button(root.transform, "RateNow", root, "RateNow", "ratenow");
			Button(root.transform, "CloseRate", root, "Close", "close");
		}

		static void BuildPurchase()
		{
			GameObject root = Node("Purchase");
			Purchase p = root.Add<Purchase>();
			p.Black = Fader(root.transform, "Black", "black");
			p.labelUnlock = Label(root.transform, "title");
			p.Text = Label(root.transform, "text");
			// The big image gets sortingOrder -1 and the method NextSprite. The thumbnails use
			// orders 0 to 5, so for example Image3 has order 2 and sprite purchase3.
			p.ButtonBig = Thumbnail(root, "BigImage", "NextSprite", -1);
			SpriteRenderer[] thumbs = new SpriteRenderer[6];
			for (int i = 0; i < 6; i++)
			{
				p.Sprites.Add(new Sprite { name = "purchase" + (i + 1) });
				thumbs[i] = Thumbnail(root, "Image" + (i + 1), "Click", i);
				thumbs[i].sprite = p.Sprites[i];
				// Each thumbnail carries an inactive Selected sprite as a child.
				Sprite(thumbs[i].transform, "Selected", "selected", false);
			}
			p.Button1 = thumbs[0]; p.Button2 = thumbs[1]; p.Button3 = thumbs[2];
			p.Button4 = thumbs[3]; p.Button5 = thumbs[4]; p.Button6 = thumbs[5];
			// The please-wait label sits under an inactive node, so it is hidden until that node
			// is activated.
			p.labelPleaseWait = Label(Node("PleaseWait", root, false).transform, "label");
			Button(root.transform, "Buy", root, "Buy", "fullversion");
			p.labelAlreadyBought = Button(root.transform, "AlreadyBought", root, "AlreadyBought", "restore").gameObject;
			Button(root.transform, "ClosePurchase", root, "Close", "close");
		}

		/// <summary>A clickable image; Purchase.Click reads the thumbnail's index from its sortingOrder.</summary>
		static SpriteRenderer Thumbnail(GameObject root, string name, string method, int order)
		{
			GameObject go = Node(name, root);
			SpriteRenderer r = go.Add<SpriteRenderer>();
			r.sortingOrder = order;
			go.Add<BoxCollider>();
			tk2dUIItem item = go.Add<tk2dUIItem>();
			item.sendMessageTarget = root;
			item.SendMessageOnClickMethodName = method;
			return r;
		}

		static void BuildCrossPromotion()
		{
			Camera(null, "Camera", true);
			// CrossPromotion is a uGUI root with a Canvas, so Game.Unreachable leaves its children
			// clickable whatever the camera view.
			GameObject root = UiNode("CrossPromotion", null);
			root.Add<Canvas>();
			crosspromotion cross = root.Add<crosspromotion>();
			cross.CrossGroup = root.Add<CanvasGroup>();
			// The update address is the --update-url option, which defaults to a local port.
			cross.UpdateUrl = Game.Options.UpdateUrl;
			cross.Email = "games@example.com";
			cross.FacebookURL = "https://www.facebook.com/example";
			cross.TwitterURL = "https://twitter.com/example";
			crosspromotion_games games = root.Add<crosspromotion_games>();
			games.Banner = UiNode("Banner", root.transform).Add<Image>();
			games.GamesArea = UiNode("GamesArea", root.transform).transform;
			// These three buttons start inactive, so click reports no active object until the
			// scripts show them. PlayFree and MoreInfo both call PlayItFree, and PlayNow calls
			// Close.
			games.btPlayFree = (RectTransform)UiButton(root.transform, "PlayFree", root, "PlayItFree", "playfree", false).transform;
			games.btMoreInfo = (RectTransform)UiButton(root.transform, "MoreInfo", root, "PlayItFree", "moreinfo", false).transform;
			games.btPlayNow = (RectTransform)UiButton(root.transform, "PlayNow", root, "Close", "playnow", false).transform;
			UiButton(root.transform, "Left", root, "Left", "prior");
			UiButton(root.transform, "Right", root, "Right", "next");
			UiButton(root.transform, "Email", root, "SendEmail", "email");
			UiButton(root.transform, "Facebook", root, "Facebook", "facebook");
			UiButton(root.transform, "Twitter", root, "Twitter", "twitter");
			UiButton(root.transform, "Close", root, "Close", "close");
		}

		/// <summary>A cross-promotion tile: icon, title, "new" and discount badges; a click shows its banner.</summary>
		static GameObject BuildAvatar()
		{
			// The BoxCollider makes the host's click send the OnMouse messages as well as invoking
			// onClick. That listener calls OpenGameLink on the root's scripts.
			GameObject root = UiNode("Avatar", null);
			root.Add<BoxCollider>();
			root.Add<Button>().onClick.AddPersistentListener(root, "OpenGameLink");
			crosspromotion_avatar avatar = root.Add<crosspromotion_avatar>();
			avatar.GameImage = UiNode("Icon", root.transform).Add<Image>();
			avatar.LabelTitle = UiNode("title", root.transform).Add<TMPro.TextMeshProUGUI>();
			avatar.NewGame = (RectTransform)UiNode("New", root.transform).transform;
			Term(avatar.NewGame, "caption", "new");
			// Discount is only a parent node; OffPorcentage is the text of its label child.
			avatar.OffPorcentage = UiNode("label", UiNode("Discount", root.transform).transform).Add<TMPro.TextMeshProUGUI>();
			return root;
		}
	}
}
