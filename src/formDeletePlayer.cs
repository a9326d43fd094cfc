using UnityEngine;

public class formDeletePlayer : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void DeletePlayerOk(tk2dUIItem clickedUIItem)
    {
        // Clears the active player before removing the entry, so no index is left pointing at a
        // shifted or missing slot.
        Main.main.SaveData.ActivePlayerIndex = -1;
        // Relies on the list selection still matching the entry in playerList.
        Main.main.SaveData.playerList.RemoveAt(MainMenu_Players.instance.listPlayers.SelectedIndex);
        MainMenu_Players.instance.UpdatePlayerList();
        GameUtils.CloseDialog(gameObject);
    }
}
