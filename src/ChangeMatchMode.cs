/*
 * Lets the player pick swap, chain or pop match mode with three toggle buttons, storing the choice
 * in the saved player data and on the board and showing its localized name. Start applies the
 * saved mode; each mode method stores its mode, marks its button, then calls ClickedMatchMode,
 * which refreshes the label through UpdateText and closes the match-mode help form if it is open.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ChangeMatchMode : MonoBehaviour {
	/// <summary>
	/// Order matters: index 0 is swap, 1 chain, 2 pop.
	/// </summary>
	public List<GameObject> Buttons;
	public TMPro.TextMeshPro _labelMatchMode;
	
	public GameObject ActiveButton;

	void Start(){

		Match3Board.Board.board.MatchMode = Main.main.SaveData.player.MatchMode;

		switch (Main.main.player.MatchMode) {
		case Match3Board.MatchMode.mmSwap:
			ActiveButton = Buttons[0];
			break;
		case Match3Board.MatchMode.mmChain:
			ActiveButton = Buttons[1];
			break;
		case Match3Board.MatchMode.mmPop:
			ActiveButton = Buttons[2];
			break;
		case Match3Board.MatchMode.mmToChoose:
			ActiveButton = null;
			// No mode chosen yet, so the label's parent is hidden at zero x and y scale until
			// ClickedMatchMode grows it back.
			_labelMatchMode.transform.parent.localScale = new Vector3(0,0,1);
			break;
		}

		UpdateText();
	}



	private void UpdateText(){

		switch (Main.main.player.MatchMode) {
		case Match3Board.MatchMode.mmSwap:
			_labelMatchMode.text = I2.Loc.LocalizationManager.GetTermTranslation ("swapmode");
			break;
		case Match3Board.MatchMode.mmChain:
			_labelMatchMode.text = I2.Loc.LocalizationManager.GetTermTranslation ("chainmode");
			break;
		case Match3Board.MatchMode.mmPop:
			_labelMatchMode.text = I2.Loc.LocalizationManager.GetTermTranslation ("popmode");
			break;
		}


		_labelMatchMode.transform.localScale = new Vector3(0,0,1);
		_labelMatchMode.transform.DOScale(Vector3.one,0.5f).SetEase (Ease.OutBounce);
		// Turning every toggle off before setting the active one leaves at most that one button
		// on.
		foreach (GameObject b in Buttons){
			b.GetComponent<tk2dUIToggleButton>().IsOn = false;
		}
		if (ActiveButton != null){
			ActiveButton.GetComponent<tk2dUIToggleButton>().IsOn = true;
		}
	}

	public void SwapMode(){
		Main.main.SaveData.player.MatchMode = Match3Board.MatchMode.mmSwap;
		Match3Board.Board.board.MatchMode = Main.main.SaveData.player.MatchMode;
		ActiveButton = Buttons[0];
		ClickedMatchMode();
	}
	public void ChainMode(){
		Main.main.SaveData.player.MatchMode = Match3Board.MatchMode.mmChain;
		Match3Board.Board.board.MatchMode = Main.main.SaveData.player.MatchMode;
		ActiveButton = Buttons[1];
		ClickedMatchMode();
	}
	public void PopMode(){
		Main.main.SaveData.player.MatchMode = Match3Board.MatchMode.mmPop;
		Match3Board.Board.board.MatchMode = Main.main.SaveData.player.MatchMode;
		ActiveButton = Buttons[2];
		ClickedMatchMode();
	}

	private void ClickedMatchMode(){
		UpdateText();
		// A zero-scaled parent means Start hid the label, so the first pick grows it back in over
		// 0.3 s.
		if (_labelMatchMode.transform.parent.localScale == new Vector3(0,0,1)){
			_labelMatchMode.transform.parent.DOScale (Vector3.one,0.3f).SetEase(Ease.OutBounce);
		}

		// An open help form shrinks away and is deactivated when that tween ends, while the start
		// button grows in and the level-start form slides to x 0 after a 1 s delay.
		if (LevelInterface.instance.formHelpMatchMode.gameObject.activeSelf){
			LevelInterface.instance.formHelpMatchMode.transform.DOScale(Vector3.zero,0.5f).SetEase(Ease.InBack).OnComplete(()=> 
		                        {LevelInterface.instance.formHelpMatchMode.gameObject.SetActive(false);}
 );
			
			LevelInterface.instance.formHelpMatchMode.transform.DOLocalMoveX(0f,0.5f).SetDelay(1f).SetEase(Ease.InBack);
			
			LevelInterface.instance.btStartLevel.transform.DOScale(Vector3.one,0.5f).SetEase(Ease.OutBounce);
			LevelInterface.instance.formLevelStart.transform.DOLocalMoveX(0f,0.5f).SetDelay(1f).SetEase(Ease.InOutBack);
			
		}
	}

	private void Update () {
		
	}
}
