/*
 * Pulses the alpha of any tk2d sprite, radial sprite or clipped sprite on the object between Min
 * and Max on a 0–255 scale, also in edit mode. Duration -1 glows forever, a positive Duration
 * counts down, and at zero the renderer is hidden; Play restarts the pulse and Stop hides it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Glow : MonoBehaviour {
	public float Min;
	public float Max = 255;

	public float GlowTime = 1;
	public float Value;
	public float Duration = -1;

	public GlowStatus Status;

	tk2dSprite _sprite = null;
	tk2dRadialSprite _spriteradial = null;
	tk2dClippedSprite _spriteclipped = null;
	// Use this for initialization
	void Start () {
		_sprite = gameObject.GetComponent<tk2dSprite>(); 
		_spriteradial = gameObject.GetComponent<tk2dRadialSprite>(); 
		_spriteclipped = gameObject.GetComponent<tk2dClippedSprite>();
		Value=Min;

	}
	
	// Update is called once per frame
	void Update () {
		if (Duration==-1 || Duration>0){
			GetComponent<Renderer>().enabled=true;
		if (Duration>0){
			// The upper bound is the current value, so the countdown stops at 0 rather than
			// reaching -1, which would mean glow forever.
			Duration = Mathf.Clamp(Duration-Time.deltaTime,0f,Duration);
		}
		if (Status == GlowStatus.Indo){
			// Value moves 255/GlowTime per second: with GlowTime 1, Min 0 and Max 255, each rise
			// or fall takes 1 s.
			Value = Mathf.Clamp (Value+Time.deltaTime*255f/GlowTime,Min,Max);
			if (Value==Max){
				Status = GlowStatus.Vindo;
			}
		}else{
			Value = Mathf.Clamp (Value-Time.deltaTime*255f/GlowTime,Min,Max);
			if (Value==Min){
				Status = GlowStatus.Indo;
			}
		}
		if (_sprite!=null){
			_sprite.color = new Color (_sprite.color.r , _sprite.color.g ,_sprite.color.b,Value/255f);}

		if (_spriteradial!=null){
			_spriteradial.color = new Color (_spriteradial.color.r , _spriteradial.color.g ,_spriteradial.color.b,Value/255f);}

		if (_spriteclipped!=null){
			_spriteclipped.color = new Color (_spriteclipped.color.r , _spriteclipped.color.g ,_spriteclipped.color.b,Value/255f);}

		}else{
			GetComponent<Renderer>().enabled=false;
		}

	
	}

	public void Play(float _duration=-1){
		Duration=_duration;
		Value=Min;
		Status = GlowStatus.Indo;
	}
	public void Stop(){
		Duration = 0;
	}
}
