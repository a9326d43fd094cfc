/*
 * Pulses the sprite's uniform scale between 1 and 1.1 at one unit per second, so each grow or
 * shrink takes 0.1 s.
 */
using UnityEngine;

public class TokenSelecionadoEffect : MonoBehaviour {
	private bool Aumenta;
	private float scale;

	private tk2dSprite sprite;

	// Use this for initialization
	void Start () {
	
		sprite = gameObject.GetComponent<tk2dSprite>();
		// Only x is read; the first frame writes it back to all three axes.
		scale = sprite.scale.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (Aumenta){

			scale+=Time.deltaTime;
			if (scale>1.1f){

				scale = 1.1f;
				Aumenta = false;
			}
			sprite.scale = new Vector3 (scale,scale,scale);
		}else{

			scale-=Time.deltaTime;
			if (scale<1){
				
				scale = 1;
				Aumenta = true;
			}
			sprite.scale = new Vector3 (scale,scale,scale);
		}
	}
}
