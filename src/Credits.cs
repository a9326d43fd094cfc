/*
 * Scrolls the credits object from MinY to MaxY over CreditsTime seconds and then returns to the
 * last loaded level, or "mainmenu" when none is recorded.
 */
using UnityEngine;
using TMPro;

public class Credits : MonoBehaviour {

	public int MinY;
	public int MaxY;
	public int CreditsTime;

	private float TickCount;
	public GameObject Scroll;

	public float Pause;

	public TextMeshPro versionlabel;
	bool LoadingLevel;

	void Start () {

		LoadingLevel = false;
	
	}
	
	void Update () {
		
		TickCount+=Time.deltaTime;
		Scroll.transform.position = Vector3.Lerp(new Vector3(0,MinY,0),new Vector3(0,MaxY,0),TickCount/CreditsTime);
		versionlabel.text = string.Format (I2.Loc.LocalizationManager.GetTermTranslation ("version"), Main.GameVersion);
		// A click or Escape leaves early; LoadingLevel and Loading.LoadingNow keep a second
		// request from starting.
		if (Input.GetMouseButtonUp (0) || Input.GetKey(KeyCode.Escape)) {
			if (!LoadingLevel && !Loading.instance.LoadingNow) {

				LoadingLevel=true;
				Loading.instance.LoadLevel (Loading.LasttLevelLoaded != string.Empty ? Loading.LasttLevelLoaded : "mainmenu");
			}


		}
		// Once the scroll ends, Pause accumulates from its inspector value and the exit fires
		// after it passes 2 s.
		if (TickCount > CreditsTime && !Loading.instance.LoadingNow) {
			Pause+=Time.deltaTime;
			if (Pause>2 && !LoadingLevel)
			{
				Loading.instance.LoadLevel (Loading.LasttLevelLoaded != string.Empty ? Loading.LasttLevelLoaded : "mainmenu");
			}
		}
	}
}
