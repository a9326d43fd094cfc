/*
 * Shows a hint arrow at a given position, turned toward one of four directions and bobbing 50
 * units that way, when the saved data allows hints. It fades in over the first second, fades out
 * after 5 s and then deactivates itself.
 */
using UnityEngine;
using DG.Tweening;

public class HintArrow : MonoBehaviour {

	public tk2dSprite Arrow;

	public HintArrowDirection Direction;
	public float TickCount;

	void Start () {
		
	}
	
	void Update () {

		// Alpha changes by 1 per second: full after 1 s while TickCount is under 5, then empty
		// about 1 s later.
		Arrow.color = TickCount <5 ? new Color (1,1,1,Mathf.Clamp(Arrow.color.a+Time.deltaTime,0f,1f)) : new Color (1,1,1,Mathf.Clamp(Arrow.color.a-Time.deltaTime,0f,1f));
		if (TickCount>5){
			if (Arrow.color.a==0){
				gameObject.SetActive(false);
				LeanTween.cancel(this.gameObject);
			}
		}
		TickCount+=Time.deltaTime;
	}

	public void Show (HintArrowDirection _dir,Vector3 _position){

		if (!Main.main.SaveData.ShowHints) return;
		Direction = _dir;
		this.gameObject.transform.position = _position;
		gameObject.SetActive(true);
		Arrow.color = new Color (1,1,1,0);
		TickCount = 0f;
		// Old tweens are cancelled so a repeated Show does not stack a second bobbing motion.
		LeanTween.cancel(this.gameObject);
		// The sprite points right at 0°, so Up is 90°, Left 180° and Down 270°; each bob takes 1 s
		// per way, ping-ponged with a repeat of 10.
		switch (_dir){
		case HintArrowDirection.Left:
			gameObject.transform.localEulerAngles = new Vector3 (0,0,180);
			LeanTween.moveLocalX(this.gameObject,gameObject.transform.localPosition.x-50f,1).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
			break;
		case HintArrowDirection.Right:
			gameObject.transform.localEulerAngles = new Vector3 (0,0,0);
			LeanTween.moveLocalX(this.gameObject,gameObject.transform.localPosition.x+50f,1).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
			break;
		case HintArrowDirection.Up:
			gameObject.transform.localEulerAngles = new Vector3 (0,0,90);
			LeanTween.moveLocalY(this.gameObject,gameObject.transform.localPosition.y+50f,1).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
			break;
		case HintArrowDirection.Down:
			LeanTween.moveLocalY(this.gameObject,gameObject.transform.localPosition.y-50f,1).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
			gameObject.transform.localEulerAngles = new Vector3 (0,0,270);
			break;
		}
	}
}
