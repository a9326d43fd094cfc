/*
 * Dialog handlers: QuitGame exits the application and CloseQuitGame closes this dialog.
 */
using UnityEngine;

public class formQuitGame : MonoBehaviour {

	void Start () {

	}
	
	void Update () {
	}

	public void QuitGame() {
		Application.Quit();
	}
	
	public void CloseQuitGame() {
		GameUtils.CloseDialog(gameObject);
	}

	void OnDestroy() {
		print("Script was destroyed");
	}

}
