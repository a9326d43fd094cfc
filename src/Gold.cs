/*
 * Pooled gold pickup whose "+value" label rises 100 units over 3 s, popping in at 0.1 s and
 * shrinking out from 2.5 s.
 */
using UnityEngine;
using TMPro;

public class Gold : MonoBehaviour {
	public TextMeshPro Score;
	public float TickTime;
	// Use this for initialization
	void Start () {
	}
		
	public void OnSpawned(){
		Score.transform.localPosition = Vector3.zero;
		TickTime = 0f;
	}
	public void Animate (int Value){
	
		Score.text="+"+Value;
		Score.transform.localScale = new Vector3 (0f,0f,1f);
		LeanTween.moveY(Score.gameObject,Score.gameObject.transform.position.y+100,3f);
		LeanTween.scale (Score.gameObject,Vector3.one,0.5f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f);
		LeanTween.scale (Score.gameObject,Vector3.zero,0.5f).setDelay(2.5f).setEase(LeanTweenType.easeInBack);




	}
	
	// Update is called once per frame
	void Update () {
		TickTime+=Time.deltaTime;
		// Despawns only once the particles are gone and the 3 s label animation has ended.
		if (GetComponent<ParticleSystem>().particleCount<=0 && TickTime>=3){
			PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(this.transform);
		}
	}
}
