/*
 * Manages the player-selection panel, which has four child slots named "Player1" to "Player4". On
 * enable, UpdatePlayerList fills the slots from the saved player list and selects the active
 * player's slot. Update allows New only below four players and Delete only above one. Ok stores
 * the selected slot index as the active player index.
 */
using System;
using System.Linq;
using UnityEngine;
using TMPro;

public class MainMenu_Players : MonoBehaviour {

	public tk2dUIHoverDisabledItem btDelete;
	public tk2dUIHoverDisabledItem btNew;
	public tk2dUIHoverDisabledItem btOk;

	public TextMeshPro deleteplayertext;
	public tk2dUIToggleButtonGroup listPlayers;
	public GameObject dialogDeletePlayer;

	public static MainMenu_Players instance;

	void Start () {
		instance = this;

		btOk.uiItem.OnReleaseUIItem += Ok;
		btNew.uiItem.OnReleaseUIItem += New;
		btDelete.uiItem.OnReleaseUIItem += Delete;
	}

	void Delete(tk2dUIItem obj) {
		// This only fills in and opens the confirmation dialog, using the name shown in the
		// selected slot.
		deleteplayertext.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("areyousuredeleteplayer"), listPlayers.SelectedToggleButton.GetComponent<TextMeshPro>().text);
		GameUtils.ShowDialog(dialogDeletePlayer);
	}

	void OnEnable() {
		UpdatePlayerList();
	}

	/// <summary>
	/// Slots are filled in list order, and slotNumber moves on only when a slot is found. Selection
	/// defaults to index 0 and moves to the slot whose name equals the active player's; if names
	/// repeat, the later slot wins.
	/// </summary>
	public void UpdatePlayerList() {
		var slotNumber = 1;
		var selected = 0;

		foreach (var player in Main.main.SaveData.playerList) {
			var slot = gameObject.transform.Find("Player" + slotNumber);
			if (slot) {
				slot.GetComponent<TextMeshPro>().text = player.Name;
				if (Main.main.player != null && player.Name == Main.main.player.Name)
					selected = slotNumber - 1;

				slot.gameObject.GetComponent<Renderer>().enabled = true;
				slot.gameObject.GetComponent<Collider>().enabled = true;
				slotNumber++;
			}
		}

		// Slots left after the last player are hidden and made unclickable. Example: with 2
		// players, slots 3 and 4 are hidden.
		for (; slotNumber <= 4; slotNumber++) {
			gameObject.transform.Find("Player" + slotNumber).transform.gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.transform.Find("Player" + slotNumber).transform.gameObject.GetComponent<Collider>().enabled = false;
		}
		listPlayers.SelectedIndex = selected;
	}

	void New(tk2dUIItem obj) {
		MainMenu.instance.btCancelCreatePlayer.GetComponent<tk2dUIHoverDisabledItem>().Enabled = true;
		GameUtils.ShowDialog(MainMenu.instance.formCreatePlayer);
	}

	void Ok(tk2dUIItem obj) {
		// The toggle index matches the player's position in playerList because the slots were
		// filled in list order.
		Main.main.SaveData.ActivePlayerIndex = listPlayers.SelectedIndex;
		Main.main.TimeToCheckAchievements = 0.1f;

		GameUtils.CloseDialog(gameObject);
	}

	void Update() {
		btNew.Enabled = Main.main.SaveData.playerList.Count < 4;
		btDelete.Enabled = Main.main.SaveData.playerList.Count > 1;
	}

}
