/*
 * Plays one slide of a chained intro. Play fades the sprite in, fades each label in and out in
 * turn with its sound, and meanwhile scales the sprite to one and moves it to the origin. After
 * the last label it fades the sprite to black, then starts the next slide and deactivates this
 * one.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class IntroImage : MonoBehaviour {

    public SpriteRenderer Sprite;
    public IntroImage NextIntro;
    public float Delay = 1f;
    public List<IntroLabel> Labels = new List<IntroLabel>();

	// Use this for initialization
	void Start () {
        Sprite.color = new Color(1, 1, 1, 0);
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void Play()
    {
        // When the next slide is named intro2, the fade-in lasts 4 seconds and starts 4 seconds
        // earlier; for example, Delay 5 starts it at 1s.
        if ((NextIntro)&&(NextIntro.name == "intro2"))
            DOTween.To(() => Sprite.color, x => Sprite.color = x, Color.white, 4).SetDelay(this.Delay - 4);
        else
            DOTween.To(() => Sprite.color, x => Sprite.color = x, Color.white, 2).SetDelay(this.Delay);
        
        float pos = 0;
        foreach (IntroLabel current in Labels)
        {            
            TMPro.TextMeshPro labelNow = current.GetComponent<TMPro.TextMeshPro>();
            labelNow.color = new Color(0, 0, 0, 0);
            DOTween.To(() => labelNow.color, x => labelNow.color = x, Color.white, 0.5f).SetDelay(this.Delay + pos);
            DOTween.To(() => labelNow.color, x => labelNow.color = x, new Color(0, 0, 0, 0), 0.5f).SetDelay(this.Delay + pos + current.Duration - 0.5f);
            SoundManager.PlaySFX(current.AudioName, false, this.Delay + pos, float.MaxValue, float.MaxValue, default(Vector3));
            // Labels run back to back. With Delay 1 and durations 3 and 2, they start at 1s and
            // 4s, and the black fade starts at 6s.
            pos += current.Duration;
        }
        Sprite.transform.DOScale(Vector3.one, this.Delay + pos - 2);
        Sprite.transform.DOMove(Vector3.zero, this.Delay + pos - 1, false);
        DOTween.To(() => Sprite.color, x => Sprite.color = x, new Color(0, 0, 0, 1), 1).SetDelay(this.Delay + pos).OnComplete(PlayNext);
    }

    private void PlayNext()
    {
        if (NextIntro)
            NextIntro.Play();

        gameObject.SetActive(false);
    }

}
