/*
 * Pooled sprite that pulses in scale for half a second, then drifts with random sideways and
 * upward speed while fading, and despawns to the "BoardItems" pool at zero alpha.
 */
using UnityEngine;

public class FallSprite : MonoBehaviour {

	public float SpeedX;
	public float SpeedY;
	public float AccelY = 1;
	public float TickTime;

	public tk2dSprite sprite;

	void Awake(){
		sprite = gameObject.GetComponent<tk2dSprite> ();
	}
	void OnSpawned (){

		sprite.color = Color.white;
		gameObject.transform.localScale = Vector3.one;

		SpeedX = Random.Range(-150,150);
		SpeedY = Random.Range(220f,330f);


		LeanTween.scale (gameObject,new Vector3(0.7f,0.7f,0.7f),0.3f).setEase(LeanTweenType.easeInSine);
		LeanTween.scale (gameObject,new Vector3(1.1f,1.1f,1.1f),0.5f).setEase(LeanTweenType.easeOutSine).setDelay(0.3f);

		TickTime = 0;

	}

	void Update () {

	
		TickTime+=Time.deltaTime;
		// Movement and fading start after 0.5 s, while the second scale tween from OnSpawned is
		// still running.
		if (TickTime>0.5f){

			SpeedY+=AccelY*Time.deltaTime;

			transform.Translate(SpeedX*Time.deltaTime,SpeedY*Time.deltaTime,0);
			// The fade step dt/(6a) grows as alpha falls: with dt 0.016 it removes about 0.003 at
			// a = 1 but about 0.027 at a = 0.1, so the fade speeds up; the clamp keeps alpha from
			// going below zero.
			sprite.color = new Color (1,1,1,
			                                     Mathf.Clamp(sprite.color.a-Time.deltaTime/(6*sprite.color.a),0,sprite.color.a)
			                                     );

			if (sprite.color.a <=0){
				PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(this.transform);

			}
		}
	
	}
}
