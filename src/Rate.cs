/*
 * Additively loaded rating dialog that zooms in and then fades in a black backdrop. Close fades
 * the backdrop out, shrinks the dialog to zero and destroys it, and RateNow passes control to
 * RateControl.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rate : MonoBehaviour {

    public SpriteFadeInOut Black;

	// Use this for initialization
	void Start () {
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        LeanTween.scale(gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeOutSine).setOnComplete(ShowBlack);
        // The backdrop starts transparent so the fade-in begins from nothing.
        Black.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
    }

    public void ShowBlack()
    {
        Black.FadeIn();
    }
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void Close()
    {
        // The chain is fade-out, then ZoomOut, then Die, each started by the previous step's
        // completion callback.
        Black.FadeOut(ZoomOut);
    }

    void ZoomOut()
    {
        LeanTween.scale(gameObject, new Vector3(0, 0, 0), 1f).setEase(LeanTweenType.easeInBack).setOnComplete(Die);
    }

    void Die()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

	public void RateNow()
	{
		RateControl.RateNow ();
	}

    public static void ShowRateDialog()
    {
        Application.LoadLevelAdditive("rate");
    }

}
