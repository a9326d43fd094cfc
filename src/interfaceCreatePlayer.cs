/*
 * A new-player dialog. OK, or the Return key, rejects an empty name or one already stored, showing
 * the error form. Otherwise it adds the player, makes it active, closes this dialog and the
 * players dialog, saves, and opens the game-mode dialog. Each time the dialog is enabled, the
 * field is cleared and Cancel is enabled only if a player already exists.
 */
using I2.Loc;
using UnityEngine;

public class interfaceCreatePlayer : MonoBehaviour
{
    public tk2dUIItem btOk;
    public tk2dUIHoverDisabledItem btCancel;
    public TMPro.TMP_InputField edName;


    public void Awake()
    {
    }

    private void Start()
    {
        btOk.OnReleaseUIItem += btOk_OnReleaseUIItem;
    }

    private void btOk_OnReleaseUIItem(tk2dUIItem obj)
    {
        // Only the exact empty string counts as blank; a name made of spaces passes this check.
        if (edName.text == string.Empty)
        {
            MainMenu.instance.formError.Show(LocalizationManager.GetTermTranslation("playernameblank"));
        }
        else
        {
            if (Main.main.SaveData.TemPlayer(edName.text))
            {
                MainMenu.instance.formError.Show(LocalizationManager.GetTermTranslation("alreadyexists"));
            }
            else
            {
                var player = new Player(edName.text);
                Main.main.SaveData.playerList.Add(player);
                // The new player is appended, so its index is Count - 1.
                Main.main.SaveData.ActivePlayerIndex = Main.main.SaveData.playerList.Count - 1;
                GameUtils.ModalDialogs.Remove(MainMenu.instance.formPlayers);
                GameUtils.CloseDialog(gameObject);
                Main.main.Save();
                GameUtils.ShowDialog(Main.main.formGameMode);
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Return))
            btOk_OnReleaseUIItem(null);
    }

    public void OnEnable()
    {
        btCancel.Enabled = Main.main.SaveData.playerList.Count > 0;
        edName.text = string.Empty;
        // Off mobile, the field is focused now and again 0.5 s later through SetFocus. SetFocus
        // also makes the field the EventSystem's selected object.
        if (!Application.isMobilePlatform)
        {
            edName.ActivateInputField();
            edName.Select();
            Invoke("SetFocus", 0.5f);
        }
    }

    public void OnDisable()
    {
        // Every disable saves, whichever way the dialog was closed.
        Main.main.Save();
    }

    public void SetFocus()
    {
        edName.ActivateInputField();
        edName.Select();
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(edName.gameObject);
    }
}
