/*
 * Sends a pooled particle effect along a 2 s spline to a PowerUp's token, calls SomaToken on it
 * once, and despawns after its particles die.
 */
using UnityEngine;
using PathologicalGames;


public class TokenMatchFillPower : MonoBehaviour {
	public ParticleSystem particle;

	public PowerUp Destino;


	public float Lerp;

	public Vector3 OriginalPosition;
	public bool JaSomou;
	// Use this for initialization
	void Start () {
	
	}

	public void Awake(){

		particle = gameObject.GetComponent<ParticleSystem>();
	}
	public void OnSpawned(){

		// Starting at -1 makes the 1.2 threshold arrive 2.2 s after spawn, just after the 2 s
		// spline ends.
		Lerp=-1;
		JaSomou=false;
	}

	// Update is called once per frame
	void Update () {
		Lerp+=Time.deltaTime;
		if (Lerp>=1.2 && !JaSomou){
			JaSomou=true;
			particle.Stop (true);
			Destino.SomaToken();
		}
		if (!particle.IsAlive(false)){

			PoolManager.Pools["BoardItems"].Despawn(this.transform);
		}
	}
	public void SetDestino (PowerUp destino){

		OriginalPosition = gameObject.transform.position;

		Destino = destino;
		// The outer random points only shape the curve; the path runs through the start, a random
		// midpoint and the token.
		LTSpline spline = new LTSpline(new Vector3[]{new Vector3(Random.Range(-500,500),Random.Range(-350,350),0),OriginalPosition,new Vector3(Random.Range(-300,300),Random.Range(-300,300),0f),Destino.Token.transform.position,new Vector3(Random.Range(-500,500),Random.Range(-350,350),0)});
		LeanTween.moveSpline(this.gameObject,spline.pts,2f);
	
	}

}
