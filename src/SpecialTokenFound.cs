/*
 * Flings a pooled token sprite upward with random sideways drift and spin, fading it over 5 s and
 * despawning it to "BoardItems" when the fade ends.
 */
using UnityEngine;
using PathologicalGames;

public class SpecialTokenFound : MonoBehaviour {

	private float Accel;
	public float Lerp;

	public Vector3 OriginalPosition;

	private bool PullDown;
	private float RandomPosition;

	private float XRot;

	private float YRot;
	private tk2dSprite sprite;
	private float YMax;

	void Start () {
		
	}

	public void Awake(){
	}

	/// <summary>
	/// Update reads sprite, which only SetDestino assigns, so SetDestino must run before the first
	/// frame.
	/// </summary>
	void Update () {
		
		Lerp+=Time.deltaTime*0.2f;
		sprite.color= Color.Lerp(Color.white,new Color32(255,255,255,0),Lerp);
		if (Lerp>=1f){
			Completed();}
		
		transform.position = new Vector3(transform.position.x+(RandomPosition)*Time.deltaTime*5,
		                                 transform.position.y+(Accel)*Time.deltaTime,
		                                 transform.position.z-Time.deltaTime*10			                                 );
		transform.Rotate(XRot*Time.deltaTime,YRot*Time.deltaTime,0);
		
		// While rising, Accel grows 2200 per second; above YMax it drops 2720 per second and stops
		// growing, and once back below YMax it keeps its last value.
		if (!PullDown){
			Accel+=550f*Time.deltaTime*4;}
		if (transform.position.y>YMax){
			PullDown = true;
			Accel-=680f*Time.deltaTime*4;
		}
	}

	public void SetDestino (string _sprite){
		
		OriginalPosition = gameObject.transform.position;


		sprite = gameObject.GetComponent<tk2dSprite>();
		sprite.SetSprite(_sprite);
		gameObject.transform.localScale = Vector3.one;
		Lerp = 0f;
		
		RandomPosition = (Random.Range(-40,40));
		XRot = (Random.Range(-150,150));
		YRot = (Random.Range(-150,150));
		PullDown = false;
		// Random.Range with ints excludes the top, so the peak is 50 to 149 units above the start.
		YMax = transform.position.y+(Random.Range(50,150));
		Accel=0;

		SoundManager.PlayCappedSFX ("sfx_remove","sfx_remove");


	}
	private void Completed (){

		PoolManager.Pools["BoardItems"].Despawn(this.transform);
	}
}
