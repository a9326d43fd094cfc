/*
 * Runs a dialog that greets the player by name with a bobbing arrow and offers rating, buying the
 * unlock or watching an ad; it closes itself once the saved data reports the game unlocked.
 */
using UnityEngine;
using Heyzap;
using DG.Tweening;
using TMPro;


public class Enjoy : MonoBehaviour {

	public TextMeshPro labelHello;

	public GameObject Arrow;

	// Use this for initialization
	void Start () {

		labelHello.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("enjoying1"),Main.main.player.Name);

		Arrow.transform.DOLocalMoveY (-50,1).SetRelative().SetLoops(-1,LoopType.Yoyo).SetEase(Ease.InOutSine);
		
	}
	
	void FixedUpdate  () {
		if (GameUtils.ModalDialogs.Count>0 && Main.main.SaveData.UnlockedGame && GameUtils.ModalDialogs.Contains(this.gameObject))
			GameUtils.CloseDialog(this.gameObject,0);
	}
	public void Rate(){

	   RateControl.RateNow();
	}

	public void UnlockNow(){

	  RemoveAds.instance.Buy();
	}
	public void Close(){

	
		GameUtils.CloseDialog(this.gameObject,0);


	}

	/// <summary>
	/// Tries an incentivized ad first, then a video ad, then an interstitial, and closes the dialog
	/// whichever one is shown.
	/// </summary>
	public void WatchAD(){
		if (HZIncentivizedAd.IsAvailable()){
			HZIncentivizedAd.Show();

		}else if (HZVideoAd.IsAvailable()) {
			HZVideoAd.Show();
		}else{
			HZInterstitialAd.Show();
		}
		GameUtils.CloseDialog(this.gameObject,0);
	}

}
