/*
 * Spawns a pooled "+score" label that rises and pops in and out, and adds the score to the saved
 * player score and the board statistics.
 */
using UnityEngine;
using TMPro;
using PathologicalGames;

public class ScoreEffect : MonoBehaviour {

	public TextMeshPro label;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnSpawned(){
		label.color = new Color (label.color.r,label.color.g,label.color.b,1f);
	}
	
	public static void Spawn (float _score, Vector3 _position){
		ScoreEffect effect = PoolManager.Pools["BoardItems"].Spawn("prefab_score",_position,Quaternion.identity).GetComponent< ScoreEffect>();
		effect.Animate(_score);
		effect.label.gameObject.GetComponent<Renderer>().sortingOrder = 10;
		Main.main.SaveData.player.Score+=_score;
		// The cast truncates, so a score of 12.7 adds 12 to the board statistics while the saved
		// score gets 12.7.
		Match3Board.Board.board.Statistics.Score+=(int)_score;
	}
	private	void Animate (float score){

		label.text="+"+score;
		label.transform.localScale = new Vector3 (0f,0f,1f);
		// Rises 20 units over 3 s; the pop-out starts at 1.5 s and ends at 2 s.
		LeanTween.moveY(label.gameObject,label.gameObject.transform.position.y+20,3f);
		LeanTween.scale (label.gameObject,Vector3.one,0.5f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f);
		LeanTween.scale (label.gameObject,Vector3.zero,0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInBack);
		
		
		
		
	}
	private void Despawn(){	
		PoolManager.Pools["BoardItems"].Despawn(this.transform);
	}
}
