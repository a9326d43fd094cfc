/*
 * Game mode dialog. OnEnable remembers the current mode and selects toggle 0 for challenge or 1
 * otherwise. GameModeChange writes the selection to the player at once, Ok saves it, and Cancel
 * restores the remembered mode.
 */
using UnityEngine;

public class formGameMode : MonoBehaviour {

    public tk2dUIToggleButtonGroup GameModeGroup;
    GameMode oldGameMode;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnEnable()
    {
        oldGameMode = Main.main.player.GameMode;
        GameModeGroup.SelectedIndex = Main.main.player.GameMode == GameMode.gmChallenge ? 0 : 1;
    }

    public void GameModeChange()
    {
        if (Main.main.player != null)
            Main.main.player.GameMode = GameModeGroup.SelectedIndex == 0 ? GameMode.gmChallenge : GameMode.gmRelaxed;
    }

    public void Ok()
    {
        Main.main.Save();
        GameUtils.CloseDialog(gameObject);
    }

    public void Cancel()
    {
        Main.main.player.GameMode = oldGameMode;
        GameUtils.CloseDialog(gameObject);
    }
}
