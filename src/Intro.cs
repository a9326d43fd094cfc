/*
 * Plays the intro sequence and loads "village" once its last image deactivates or Skip is pressed;
 * Escape goes to "mainmenu" instead.
 */
using UnityEngine;
using DG.Tweening;

public class Intro : MonoBehaviour {
	public bool Completed;
	public GameObject BtSkip;
	public IntroImage FirstIntro;
	public IntroImage LastIntro;
	// Use this for initialization
	void Start () {

		// The skip button starts 300 units to the right and slides back in after 5 s.
		BtSkip.transform.Translate(300,0,0);
		LeanTween.moveX(BtSkip,BtSkip.transform.position.x-300,0.8f).setDelay(5).setEase(LeanTweenType.easeOutBack);

		FirstIntro.Play();

	}
	public void OnDisable(){
		// Kills every DOTween tween, not only those started by this object.
		DOTween.KillAll();
	}
	void Update () {
	
		if (!Completed){
			if (!LastIntro.gameObject.activeSelf) {
				Completed = true;
				Loading.instance.LoadLevel ("village");


			}
		}

		if (Input.GetKey (KeyCode.Escape)){
			SoundManager.StopSFX();
			Loading.instance.LoadLevel ("mainmenu"); 
			
			return;}
	}


	public void Skip (){
		Completed = true;
		SoundManager.StopSFX();

		Loading.instance.LoadLevel ("village"); 
}
}
