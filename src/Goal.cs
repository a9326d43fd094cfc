/*
 * Shows one player goal as a row with its translated text, buy-object sprite and a check mark when
 * it is completed.
 */
using UnityEngine;
using TMPro;
using Match3Board;

public class Goal : MonoBehaviour {
	public TextMeshPro labelObjective;

	public GameObject Check;

	public tk2dSprite Sprite;

	public PlayerGoals PlayerGoal;

	// Use this for initialization
	void Start () {
	
	}


	void FixedUpdate(){

	
	}

	public void Configure (PlayerGoals _goal){
		PlayerGoal = _goal;
		labelObjective.text = PlayerGoal.GoalTranslation;
		Sprite.SetSprite (PlayerGoal.btBuyObject.BuySprite);
		Check.gameObject.SetActive(PlayerGoal.ObjectiveCompleted);

		// Completed goals are dimmed: text alpha drops to 100 of 255 and the sprite is tinted
		// gray.
		labelObjective.faceColor = PlayerGoal.ObjectiveCompleted ? new Color32(253,239,209,100) : new Color32(253,239,209,255);
		Sprite.color = PlayerGoal.ObjectiveCompleted ? new Color32(115,115,115,255) : new Color32(255,255,255,255);

	}
}
