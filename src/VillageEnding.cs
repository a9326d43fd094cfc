/*
 * Plays the end-of-game sequence as a serializable part of Village. Show scales the Ending panel
 * in from 3x, raises the geisha from 1200 units below, and pops up the first of six labels. Each
 * Next call, routed through Village.NextEnding, advances Position by one and swaps the visible
 * label. Step 7 sends both characters away and shrinks the panel out before deactivating it.
 */
using UnityEngine;

[System.Serializable]
public class VillageEnding {


    public GameObject Ending;
    public GameObject labelEnding1, labelEnding2, labelEnding3, labelEnding4, labelEnding5, labelEnding6;
    public int Position;

    public GameObject Geisha;
    public GameObject Samurai;


    public void Show() {
        Ending.gameObject.SetActive(true);
        // Both characters drop 1200 units, but only the geisha rises back here, after 1.5 seconds.
        // The samurai stays below until Position 3.
        Geisha.transform.Translate(0, -1200, 0);
        Samurai.transform.Translate(0, -1200, 0);
        LeanTween.moveLocalY(Geisha, Geisha.transform.localPosition.y + 1200, 1).setDelay(1.5f).setEase(LeanTweenType.easeOutSine);
        Ending.transform.localScale = new Vector3(3,3,3);
        LeanTween.scale(Ending, Vector3.one, 1).setEase(LeanTweenType.easeOutSine);
        // Position 1 means label one is showing; Next builds on this value.
        Position = 1;

        // A zero scale hides every label until its own tween grows it to full size.
        labelEnding1.transform.localScale = new Vector3(0, 0, 1);
        labelEnding2.transform.localScale = new Vector3(0, 0, 1);
        labelEnding3.transform.localScale = new Vector3(0, 0, 1);
        labelEnding4.transform.localScale = new Vector3(0, 0, 1);
        labelEnding5.transform.localScale = new Vector3(0, 0, 1);
        labelEnding6.transform.localScale = new Vector3(0, 0, 1);

        LeanTween.scale(labelEnding1, Vector3.one, .5f).setEase(LeanTweenType.easeInSine).setDelay(2);

        SoundManager.PlayConnection("intro");
        SoundManager.PlaySFX("sfx-frame-show", false, 1.5f);
    }


    public void Next() {
        // For example, the first Next after Show makes Position 2: label one shrinks over 0.2
        // seconds and label two grows after 0.5 seconds. From Position 3 on, the label two steps
        // back is deactivated. Values above 7 match no branch and do nothing.
        Position++;
        if(Position == 2) {
            LeanTween.scale(labelEnding1, Vector3.zero, .2f).setEase(LeanTweenType.easeInSine);
            LeanTween.scale(labelEnding2, Vector3.one, .2f).setEase(LeanTweenType.easeInSine).setDelay(.5f);
        }
        if (Position == 3) {
            labelEnding1.gameObject.SetActive(false);
            LeanTween.scale(labelEnding2, Vector3.zero, .2f).setEase(LeanTweenType.easeInSine);
            LeanTween.scale(labelEnding3, Vector3.one, .2f).setEase(LeanTweenType.easeInSine).setDelay(.5f);
            LeanTween.moveLocalY(Samurai, Samurai.transform.localPosition.y + 1200, 1).setEase(LeanTweenType.easeOutSine);

            SoundManager.PlaySFX("sfx-frame-show");
        }
        if (Position == 4) {
            labelEnding2.gameObject.SetActive(false);
            LeanTween.scale(labelEnding3, Vector3.zero, .2f).setEase(LeanTweenType.easeInSine);
            LeanTween.scale(labelEnding4, Vector3.one, .2f).setEase(LeanTweenType.easeInSine).setDelay(.5f);
        }
        if (Position == 5) {
            labelEnding3.gameObject.SetActive(false);
            LeanTween.scale(labelEnding4, Vector3.zero, .2f).setEase(LeanTweenType.easeInSine);
            LeanTween.scale(labelEnding5, Vector3.one, .2f).setEase(LeanTweenType.easeInSine).setDelay(.5f);
        }
        if (Position == 6) {
            labelEnding4.gameObject.SetActive(false);
            LeanTween.scale(labelEnding5, Vector3.zero, .2f).setEase(LeanTweenType.easeInSine);
            LeanTween.scale(labelEnding6, Vector3.one, .2f).setEase(LeanTweenType.easeInSine).setDelay(.5f);
        }
        if (Position == 7) {
            labelEnding5.gameObject.SetActive(false);
            LeanTween.scale(labelEnding6, Vector3.zero, .5f).setEase(LeanTweenType.easeInSine);

            SoundManager.PlaySFX("sfx-frame-show", false, 0.5f);
            SoundManager.PlaySFX("sfx-frame-show", false, 1.5f);

            LeanTween.moveLocalY(Geisha, Geisha.transform.localPosition.y -1200, 1).setEase(LeanTweenType.easeOutSine).setDelay(.5f);
            LeanTween.moveLocalY(Samurai, Samurai.transform.localPosition.y - 1200, 1).setEase(LeanTweenType.easeOutSine).setDelay(1.5f);
            // After a 2-second delay the panel scales back up to 3x, and the completion callback
            // deactivates it.
            LeanTween.scale(Ending, new Vector3(3, 3, 3), 1).setEase(LeanTweenType.easeInSine).setOnComplete(this.EndOfEnding).setDelay(2);
        }
    }
    void EndOfEnding() {
        Ending.gameObject.SetActive(false);
    }



}
