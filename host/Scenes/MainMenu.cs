// Scene "mainmenu": the menu with its player dialogs, the extras dialogs, Greenlight and the unlock panel.
using TMPro;
using UnityEngine;
using static GameHost.Build;

namespace GameHost
{
	public static partial class Scenes
	{
		static void BuildMainMenu()
		{
			Camera(null, "Camera", true);
			// Unity's UI input, which the TMP_InputField in formCreatePlayer uses, needs an
			// EventSystem in the scene.
			Node("EventSystem").Add<UnityEngine.EventSystems.EventSystem>();
			GameObject root = Node("MainMenu");
			MainMenu menu = root.Add<MainMenu>();
			// These four buttons have no target or method; they are reached only through the
			// MainMenu fields.
			menu.btPlay = Button(root.transform, "Play", null, null, "play");
			menu.btOptions = Button(root.transform, "Options", null, null, "options");
			menu.btChangePlayer = Button(root.transform, "ChangePlayer", null, null, "changeplayer");
			menu.btQuit = Button(root.transform, "Quit", null, null, "quit");
			menu.btMoreGames = Button(root.transform, "MoreGames", root, "ShowMoreGames", "moregames");
			// The MoreGames button starts hidden.
			menu.btMoreGames.gameObject.SetActive(false);
			Button(root.transform, "Extras", root, "Extras", "extras");
			menu.edWelcome = Label(root.transform, "Welcome");
			menu.Black = Fader(root.transform, "Black", "black", false);
			menu.btGreenLight = Button(root.transform, "btGreenLight", root, "GreenLight", "greenlight").gameObject;

			menu.formError = BuildErrorDialog(root.transform);
			menu.formCreatePlayer = BuildCreatePlayer(root.transform);
			// This reads the btCancel that BuildCreatePlayer set, so it has to run after the line
			// above.
			menu.btCancelCreatePlayer = menu.formCreatePlayer.GetComponent<interfaceCreatePlayer>().btCancel.gameObject;
			menu.formPlayers = BuildPlayers(root.transform);
			// Two extras dialogs are built; they differ only in that the second has the
			// SecretsOfMagic button.
			menu.formExtras = BuildExtras(root, "formExtras", false);
			menu.formExtrasPellaNo = BuildExtras(root, "formExtrasPellaNo", true);

			GameObject green = Dialog(root.transform, "formGreenLight", "greenlight");
			menu.formGreenLight = green;
			green.Add<formGreenLight>();
			Button(green.transform, "Forgotten", green, "Forgotten", "votenow");
			Button(green.transform, "Secrets", green, "Secrets", "votenow");
			Button(green.transform, "NoThanks", green, "NoThanks", "nothanks");
			Button(green.transform, "Later", green, "Later", "remindlater");

			// The returned RemoveAds component is not kept here.
			BuildRemoveAdsPanel(root.transform);
		}

		static formError BuildErrorDialog(Transform parent)
		{
			GameObject d = Dialog(parent, "formError", "error");
			formError form = d.Add<formError>();
			form.message = Label(d.transform, "message");
			Closer(d.transform, "OK", d, "ok");
			return form;
		}

		static GameObject BuildCreatePlayer(Transform parent)
		{
			GameObject d = Dialog(parent, "formCreatePlayer", "newplayer");
			interfaceCreatePlayer form = d.Add<interfaceCreatePlayer>();
			form.btOk = Button(d.transform, "OK", null, null, "ok");
			form.btCancel = HoverButton(d.transform, "Cancel", null, null, "cancel");
			// Cancel carries CloseDialogIfClicked, pointed at its own dialog.
			form.btCancel.gameObject.Add<CloseDialogIfClicked>().Dialog = d;
			// The name field is made with UiNode rather than Node and holds a TMP_InputField.
			form.edName = UiNode("edName", d.transform).Add<TMP_InputField>();
			return d;
		}

		static GameObject BuildPlayers(Transform parent)
		{
			GameObject d = Dialog(parent, "formPlayers", "players");
			MainMenu_Players form = d.Add<MainMenu_Players>();
			tk2dUIToggleButton[] slots = new tk2dUIToggleButton[4];
			// Four player slots, Player1 to Player4, each with a TextMeshPro on the toggle object.
			for (int i = 0; i < 4; i++)
			{
				slots[i] = Toggle<tk2dUIToggleButton>(d.transform, "Player" + (i + 1));
				slots[i].gameObject.Add<TextMeshPro>();
			}
			form.listPlayers = Node("listPlayers", d.transform).Add<tk2dUIToggleButtonGroup>();
			// The group holds the slots in index order, so slot 0 is Player1.
			form.listPlayers.ToggleBtns = slots;
			form.btOk = HoverButton(d.transform, "OK", null, null, "ok");
			form.btNew = HoverButton(d.transform, "New", null, null, "new");
			form.btDelete = HoverButton(d.transform, "Delete", null, null, "delete");
			Closer(d.transform, "Cancel", d, "cancel");

			// The delete dialog is parented to formPlayers' parent, which makes it a sibling of
			// formPlayers under the menu root.
			GameObject del = Dialog(d.transform.parent, "dialogDeletePlayer", "deleteplayer");
			form.dialogDeletePlayer = del;
			del.Add<formDeletePlayer>();
			form.deleteplayertext = Label(del.transform, "text");
			Button(del.transform, "Yes", del, "DeletePlayerOk", "yes");
			Closer(del.transform, "No", del, "no");
			return d;
		}

		static GameObject BuildExtras(GameObject menu, string name, bool pellaNo)
		{
			GameObject d = Dialog(menu.transform, name, "extras");
			// Every extras button targets the menu object passed in, not the dialog, Close
			// included with CloseExtras.
			Button(d.transform, "Credits", menu, "Credits", "credits");
			Button(d.transform, "Privacy", menu, "Privacy", "privacy");
			Button(d.transform, "VisitUs", menu, "VisitUs", "visitus");
			Button(d.transform, "Facebook", menu, "Facebook", "facebook");
			Button(d.transform, "Twitter", menu, "Twitter", "twitter");
			Button(d.transform, "MoreGames", menu, "MoreGames", "moregames");
			// This button's caption is the literal text given here rather than a term.
			if (pellaNo) Label(Button(d.transform, "SecretsOfMagic", menu, "SecretsOfMagic").transform, "caption", "Secrets of Magic");
			LevelLink(d.transform, "CrossPromotion", "crosspromotion", "moregames");
			Button(d.transform, "Rate", menu, "RateNow", "rate");
			Button(d.transform, "Close", menu, "CloseExtras", "close");
			return d;
		}

		/// <summary>The off-screen unlock panel of a locked game (RemoveAds), in the menu and the village.</summary>
		static RemoveAds BuildRemoveAdsPanel(Transform parent)
		{
			GameObject panel = Node("RemoveAds", parent);
			RemoveAds ads = panel.Add<RemoveAds>();
			// The three panel buttons send Buy, AlreadyBought and BuyFullVersion to the panel
			// itself.
			ads.btRemoveAds = Button(panel.transform, "btRemoveAds", panel, "Buy", "removeads").gameObject;
			ads.btRestorePurchases = Button(panel.transform, "btRestorePurchases", panel, "AlreadyBought", "restore").gameObject;
			ads.btPurchase = Button(panel.transform, "btPurchase", panel, "BuyFullVersion", "buy").gameObject;
			return ads;
		}
	}
}
